namespace pd.net.Administrate.theme
{
	using System;
	using System.Data;
	using System.Web.UI.WebControls;

	/// <summary>
	///		Lists the users of Users.config; Edit and Delete hand the user's e-mail to
	///		EditUser.aspx and DeleteUser.aspx through Session["__AdminUser"].
	/// </summary>
	public class UserList : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataGrid dgUsers;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				DataSet ds = new DataSet();
				ds.ReadXml(Server.MapPath("../Users.config"));
				dgUsers.DataSource = ds.Tables[0];
				dgUsers.DataBind();
			}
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
		
		private void InitializeComponent()
		{    
			this.dgUsers.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dgUsers_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void dgUsers_ItemCommand(object source, DataGridCommandEventArgs e)
		{
			Session["__AdminUser"] = dgUsers.DataKeys[e.Item.ItemIndex].ToString();
			Response.Redirect(e.CommandName + "User.aspx", true);
		}
	}
}
