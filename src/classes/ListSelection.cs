/*
 * Carries one remembered grid selection between requests: whether the FireDaemon filter was on,
 * the chosen row index and a status flag from that row, so the service list can reselect it.
 */
namespace pd.net.classes
{
	/// <summary>
	/// Summary description for ListSelection.
	/// </summary>
	public class ListSelection
	{
		#region Fields

		protected bool _filterison;
		protected int _listitem;
		protected bool _svcstatus;

		#endregion

		#region Constructors

		public ListSelection()
		{
		}

		#endregion

		#region Public Properties

		public bool FilterIsOn
		{
			get
			{
				return _filterison;
			}

			set
			{
				_filterison = value;
			}
		}

		public int ListItem
		{
			get
			{
				return _listitem;
			}

			set
			{
				_listitem = value;
			}
		}

		public bool ServiceStatus
		{
			get
			{
				return _svcstatus;
			}

			set
			{
				_svcstatus = value;
			}
		}
		#endregion

	}
}
