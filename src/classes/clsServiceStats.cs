/*
 * Carries a snapshot of service state: running and stopped totals, the same totals for the
 * FireDaemon subset, and a table of service rows. The service list control obtains one from a
 * RetrieveServiceStats call, caches it, and filters and sorts the Services table by its
 * IsFireDaemon, ServiceName and DisplayName columns. BlankServiceTable offers an empty table with
 * that column layout.
 */
using System;
using System.Data;



namespace pd.net.classes
{
	/// <summary>
	/// Summary description for clsServiceStats.
	/// </summary>
	public class clsServiceStats
	{
		private int _servicesRunning;
		private int _servicesStopped;
		private int _fdServicesRunning;
		private int _fdServicesStopped;
		/// <summary>
		/// Null until assigned through Services; the constructor builds only the blank table.
		/// </summary>
		private DataTable _serviceTable;
		private DataTable _blankServiceTable;

		public clsServiceStats()
		{
			
			// The service list compares IsFireDaemon to true and unboxes ProcessID as int, so
			// those columns must stay Boolean and Int32.
			_blankServiceTable = new DataTable();
			_blankServiceTable.Columns.Add("Caption", Type.GetType("System.String"));
			_blankServiceTable.Columns.Add("Description", Type.GetType("System.String"));
			_blankServiceTable.Columns.Add("DisplayName", Type.GetType("System.String"));
			_blankServiceTable.Columns.Add("IsFireDaemon", Type.GetType("System.Boolean"));
			_blankServiceTable.Columns.Add("PathName", Type.GetType("System.String"));
			_blankServiceTable.Columns.Add("ProcessID", Type.GetType("System.Int32"));
			_blankServiceTable.Columns.Add("Running", Type.GetType("System.Boolean"));
			_blankServiceTable.Columns.Add("ServiceName", Type.GetType("System.String"));
			_blankServiceTable.Columns.Add("StartMode", Type.GetType("System.String"));
			_blankServiceTable.Columns.Add("StartName", Type.GetType("System.String"));
			_blankServiceTable.Columns.Add("State", Type.GetType("System.String"));
		}

		#region Public Properties

		public int ServicesRunning
		{
			get
			{
				return _servicesRunning;
			}
			set	
			{
				_servicesRunning = value;
			}
		}

		public int ServicesStopped
		{
			get
			{
				return _servicesStopped;
			}
			set	
			{
				_servicesStopped = value;
			}
		}
			

		public int FDServicesRunning
		{
			get
			{
				return _fdServicesRunning;
			}
			set	
			{
				_fdServicesRunning = value;
			}
		}

		public int FDServicesStopped
		{
			get
			{
				return _fdServicesStopped;
			}
			set	
			{
				_fdServicesStopped = value;
			}
		}


		public DataTable Services
		{
			get
			{
				return _serviceTable;
			}
			set	
			{
				_serviceTable = value;
			}
		}


		public DataTable BlankServiceTable
		{
			get
			{
				return _blankServiceTable;
			}
		}

		#endregion
	}
}
