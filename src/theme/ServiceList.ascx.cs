/*
 * Lists services from a cached stats snapshot in a sortable grid and turns row commands into
 * session state plus a redirect. Sort column, direction, the FireDaemon filter flag and the last
 * selection live in session. GetServiceNameFromIndex rebuilds the same view as BindGrid to map a
 * row index back to a service name, so the two must stay in step.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace pd.net.theme
{
	/// <summary>
	///		Summary description for ServiceList.
	/// </summary>
	public class ServiceList : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataGrid dgSvcList;
		
		protected pd.net.classes.Services clsSvc = new pd.net.classes.Services();
		protected pd.net.classes.clsServiceStats clsSvcstat = new pd.net.classes.clsServiceStats();
		
		protected System.Web.UI.WebControls.DataGrid DataGrid1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			clsSvcstat = (classes.clsServiceStats)Context.Cache["ServiceStats"];
			if (clsSvcstat == null)
			{
				clsSvcstat = clsSvc.RetrieveServiceStats();
				// Absolute expiry two minutes out with no sliding, so every request shares one
				// snapshot that can trail the real service state by up to two minutes.
				Context.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2), TimeSpan.Zero);
			}

			// Bound only on the first request; a sort postback rebinds through
			// dgSvcList_SortCommand.
			if (Page.IsPostBack == false) 
			{
				BindGrid();
			}
		}
	

		private void BindGrid()
		{
			try
			{
				if (Session["__SortExpression"] == null) 
				{
					Session["__SortExpression"] = "DisplayName";
				}
			}
			catch 
			{
				Session["__SortExpression"] = "DisplayName";
			}
	
			try
			{
				if (Session["__SortDirection"] == null) 
				{
					Session["__SortDirection"] = "ASC";
				}
			}
			catch 
			{
				Session["__SortDirection"] = "ASC";
			}

			// With the filter on and Services {"A", "B'x"} the filter becomes IsFireDaemon = true
			// AND (ServiceName = 'A' OR ServiceName = 'B''x'); with it off the leading clause and
			// AND are dropped.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			bool boolFilter;
			try 
			{
				if (Session["__Filter"] == null) 
				{
					Session.Add("__Filter",false);
					boolFilter = false;
				}
				else 
				{
					if ((bool) Session["__Filter"] == true) 
					{
						sb.Append("IsFireDaemon = true");
					}
					boolFilter = (bool) Session["__Filter"];
				}
			}
			catch 
			{
				boolFilter = false;
			}

			// "*" means no per-service restriction; otherwise only names from the Services array
			// are shown, with quotes doubled and a null entry matching ServiceName = ''.
			if (Session["ServicesText"].ToString() != "*") 
			{
				if (boolFilter)
					sb.Append(" AND (");
				else
					sb.Append("(");
				bool isfirst = true;
				foreach(string strService in ((string[]) Session["Services"])) 
				{
					if (!isfirst) 
						sb.Append(" OR ");
					sb.Append("ServiceName = '");
					sb.Append(strService == null ? strService : strService.Replace("'", "''"));
					sb.Append("'");
					if (isfirst)
						isfirst=false;
				}
				sb.Append(")");
			}

			// The saved index is reapplied only when the filter setting matches the one in force
			// when it was saved, since the same index points to a different row once the filter
			// changes.
			if (Session["__SelectedService"] != null) 
			{
				if (((classes.ListSelection) Session["__SelectedService"]).FilterIsOn == (bool) Session["__Filter"]) 
					dgSvcList.SelectedIndex = ((classes.ListSelection) Session["__SelectedService"]).ListItem;

			}


			DataView dv = new DataView(clsSvcstat.Services);
			dv.Sort = Session["__SortExpression"].ToString() + " " + Session["__SortDirection"].ToString();
			dv.RowFilter = sb.ToString();

			dgSvcList.DataSource = dv;
			dgSvcList.DataBind();

		}

		/// <summary>
		/// Boolean.Parse needs the first cell's text to be True or False. Session.Add overwrites an
		/// existing key, so each click replaces the previous service name.
		/// </summary>
		protected void dgSvcList_ItemCommand(object sender, DataGridCommandEventArgs e)
		{	
			if (e.CommandName == "Select") 
			{
				classes.ListSelection objListItem = new classes.ListSelection();
				objListItem.FilterIsOn = (bool) Session["__Filter"];
				objListItem.ListItem = e.Item.ItemIndex;
				objListItem.ServiceStatus = Boolean.Parse(e.Item.Cells[0].Text);
				Session["__SelectedService"] = objListItem;
				Session.Add("__ServiceName", GetServiceNameFromIndex(e.Item.ItemIndex));
				Response.Redirect("Default.aspx", true);
			}

			// Also stores the display name, which the header shows in the page title.
			if (e.CommandName == "View") 
			{
				Session.Add("__ServiceName", GetServiceNameFromIndex(e.Item.ItemIndex));
				Session.Add("__ServiceFriendlyName", GetServiceFriendlyNameFromIndex(e.Item.ItemIndex));
				classes.ListSelection objListItem = new classes.ListSelection();
				objListItem.FilterIsOn = (bool) Session["__Filter"];
				objListItem.ListItem = e.Item.ItemIndex;
				objListItem.ServiceStatus = Boolean.Parse(e.Item.Cells[0].Text);
				Session["__SelectedService"] = objListItem;
				Response.Redirect("ViewService.aspx", true);
			}
		}

		/// <summary>
		/// Repeats BindGrid's sort and filter so ItemIndex lands on the row the user clicked, then
		/// returns its ServiceName; it also sets the grid's SelectedIndex.
		/// </summary>
		private string GetServiceNameFromIndex(int ItemIndex)
		{
			try
			{
				if (Session["__SortExpression"] == null) 
				{
					Session["__SortExpression"] = "DisplayName";
				}
			}
			catch 
			{
				Session["__SortExpression"] = "DisplayName";
			}
	
			try
			{
				if (Session["__SortDirection"] == null) 
				{
					Session["__SortDirection"] = "ASC";
				}
			}
			catch 
			{
				Session["__SortDirection"] = "ASC";
			}

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			bool boolFilter;
			try 
			{
				if (Session["__Filter"] == null) 
				{
					Session.Add("__Filter",false);
					boolFilter = false;
				}
				else 
				{
					if ((bool) Session["__Filter"] == true) 
					{
						sb.Append("IsFireDaemon = true");
					}
					boolFilter = (bool) Session["__Filter"];
				}
			}
			catch 
			{
				boolFilter = false;
			}

			if (Session["ServicesText"].ToString() != "*") 
			{
				if (boolFilter)
					sb.Append(" AND (");
				else
					sb.Append("(");
				bool isfirst = true;
				foreach(string strService in ((string[]) Session["Services"])) 
				{
					if (!isfirst) 
						sb.Append(" OR ");
					sb.Append("ServiceName = '");
					sb.Append(strService == null ? strService : strService.Replace("'", "''"));
					sb.Append("'");
					if (isfirst)
						isfirst=false;
				}
				sb.Append(")");
			}

			if (Session["__SelectedService"] != null) 
			{
				if (((classes.ListSelection) Session["__SelectedService"]).FilterIsOn == (bool) Session["__Filter"]) 
					dgSvcList.SelectedIndex = ((classes.ListSelection) Session["__SelectedService"]).ListItem;

			}


			DataView dv = new DataView(clsSvcstat.Services);
			dv.Sort = Session["__SortExpression"].ToString() + " " + Session["__SortDirection"].ToString();
			dv.RowFilter = sb.ToString();

			return dv[ItemIndex]["ServiceName"].ToString();
		}

		/// <summary>
		/// Resolves the name first, then returns DisplayName from the first matching row in an
		/// unsorted, unfiltered view.
		/// </summary>
		private string GetServiceFriendlyNameFromIndex(int ItemIndex)
		{
			DataView dv = new DataView(clsSvcstat.Services);
			dv.RowFilter = "ServiceName = '" + GetServiceNameFromIndex(ItemIndex).Replace("'", "''") + "'";
			return dv[0]["DisplayName"].ToString();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.dgSvcList.SortCommand += new System.Web.UI.WebControls.DataGridSortCommandEventHandler(this.dgSvcList_SortCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Clicking the current sort column flips the direction and a new column starts ascending:
		/// DisplayName ASC, then DisplayName gives DESC, then State gives State ASC.
		/// </summary>
		private void dgSvcList_SortCommand(object source, DataGridSortCommandEventArgs e)
		{
			if (Session["__SortExpression"].ToString() == e.SortExpression) 
			{
				if (Session["__SortDirection"].ToString() == "ASC") 
				{
					Session["__SortDirection"] = "DESC";
				}
				else
				{
					Session["__SortDirection"] = "ASC";
				}
			}
			else
			{
				Session["__SortExpression"] = e.SortExpression;
				Session["__SortDirection"] = "ASC";
			}

			BindGrid();
		}


		// GetServiceImage Function
		// Returns the row's image, depending on whether the given value refers to FireDaemon.exe
		protected string GetServiceImage(object oInput)
		{
			// Case-sensitive substring test, so any path containing FireDaemon.exe gets the
			// FireDaemon icon.
			if (oInput.ToString().IndexOf("FireDaemon.exe") != -1)
				return "theme/images/logo-fd-18x18.gif";
			return "theme/images/logo-service-18x18.gif";
		}


		// CleanProcessID Processes the ProcessID and replaces no value (0) with ""
		protected string CleanProcessID(object oProcessID)
		{
			// Unboxes as int, so the value must be a boxed Int32 such as the ProcessID column;
			// zero becomes an empty string.
			if ((int) oProcessID == 0)
				return "";
			return oProcessID.ToString();
		}
	}
}
