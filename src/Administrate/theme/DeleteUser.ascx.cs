/*
 * Deletes the user whose e-mail is held in the session key __AdminUser. Each load shows the wait
 * panel and that e-mail. The OK handler reads the user file, removes the first matching row,
 * rewrites the file and shows the success or failure panel. Cancel returns to Default.aspx.
 */
namespace pd.net.Administrate.theme
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;
	using pd.net.classes;

	/// <summary>
	///		Summary description for DeleteUser.
	/// </summary>
	public class DeleteUser : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Label lblUserName;
		protected System.Web.UI.WebControls.Button btnOk;
		protected System.Web.UI.WebControls.Button btnCancel;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divWait;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divSuccess;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divFailure;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// check to see if the user is walking from a deleted user
			if(Request.QueryString["done"] != null)
			{
				// Passing true ends the response here, so the rest of the load does not run.
				Response.Redirect("Default.aspx", true);
			}

			// Reset on every load, postbacks included; btnOk_Click runs after Load and sets the
			// panels for its own outcome.
			divWait.Visible = true;
			divFailure.Visible = false;
			divSuccess.Visible = false;

			// The session value must be set before this control loads.
			lblUserName.Text = Session["__AdminUser"].ToString();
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
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("Default.aspx", true);
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Load the Users file
			DataSet ds = new DataSet();
			ds.Clear();
				
			// Parent folder first, then the current one; if neither file exists, the failure panel
			// is shown and nothing is read.
			string path = Server.MapPath("../Users.config");
			if(File.Exists(path) == false)
			{
				if(File.Exists(Server.MapPath("Users.config")))
				{
					path = Server.MapPath("Users.config");
				}
				else
				{
					divFailure.Visible = true;
					divSuccess.Visible = false;
					divWait.Visible = false;
					return;
				}
			}
			
			FileStream FS = new System.IO.FileStream(path, FileMode.Open, FileAccess.Read);
			StreamReader SR = new StreamReader(FS);
						
			ds.ReadXml(SR);
			FS.Close();

			// Remove the user.
			bool bFound = false;
			// The break right after Remove ends the loop before the changed collection is
			// enumerated again, which would throw; only the first match is removed.
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				if (Session["__AdminUser"].ToString() == dr["UserEmail"].ToString())
				{
					try 
					{
						ds.Tables[0].Rows.Remove(dr);
						bFound = true;
						break;
					}
					catch
					{
						divFailure.Visible = true;
						divSuccess.Visible = false;
						divWait.Visible = false;
						return;
					}
				}
			}

			// The file is rewritten only when a row was removed; no match shows the failure panel
			// and leaves the file as it was.
			if (bFound)
			{
				try
				{
					// FileMode.Create truncates the file, so the remaining rows are all written
					// back.
					FS = new System.IO.FileStream(path, FileMode.Create, FileAccess.ReadWrite);
					StreamWriter SW = new StreamWriter(FS);
							
					ds.WriteXml(SW);
					SW.Close();
					FS.Close();
				}
				catch
				{
					divFailure.Visible = true;
					divSuccess.Visible = false;
					divWait.Visible = false;
					return;
				}
				divWait.Visible = false;
				divFailure.Visible = false;
				divSuccess.Visible = true;
			}
			else
			{
				divFailure.Visible = true;
				divSuccess.Visible = false;
				divWait.Visible = false;
			}
		}
	}
}
