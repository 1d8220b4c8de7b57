/*
 * Edits the user whose e-mail is held in the session key __AdminUser. On the first request,
 * Page_Load fills the services list, reads the user file and sets the e-mail, role check boxes,
 * radio choice and selected services from that user's row. On save, btnAdd_Click reads the file
 * again, removes the old row while keeping its stored password, and builds a new row from the
 * form. It then rewrites the file. The wait, success and failure panels show the outcome, and the
 * two change handlers keep the services list in step with the admin box and the radio list.
 */
namespace pd.net.Administrate.theme
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Text;
	using System.Web.Security;
	using System.IO;
	using pd.net.classes;

	/// <summary>
	///		Summary description for EditUser.
	/// </summary>
	public class EditUser : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.TextBox txtUserEmail;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.TextBox txtPasswordRpt;
		protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
		protected System.Web.UI.WebControls.CheckBox cbAdmin;
		protected System.Web.UI.WebControls.CheckBox cbUser;
		protected System.Web.UI.WebControls.RadioButtonList rbServices;
		protected System.Web.UI.WebControls.ListBox lbServices;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divWait;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divSuccess;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divFailure;
		protected System.Web.UI.WebControls.Button btnAdd;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// check to see if the user is walking from a deleted user
			if(Request.QueryString["done"] != null)
			{
				// Passing true ends the response, so the form is not filled.
				Response.Redirect("Default.aspx", true);
			}

			// On postbacks nothing is reloaded, so the form keeps what the user entered.
			if(!Page.IsPostBack)
			{
				divWait.Visible = true;
				divSuccess.Visible = false;
				divFailure.Visible = false;

				classes.Services myServices = new classes.Services(); 
				// Keys are display names, so the list is ordered by them; a repeated display name
				// makes SortedList.Add throw.
				SortedList svcl = new SortedList();
				DataView dv = new DataView(myServices.GetServiceList());
					
				foreach(DataRowView svc in dv)
				{
					svcl.Add(svc["DisplayName"], svc["ServiceName"]);
				}

				lbServices.DataSource = svcl;
				lbServices.DataBind();

				// Load the Users file
				DataSet ds = new DataSet();
				ds.Clear();
				
				// Same lookup as the save handler: parent folder first, then the current one, else
				// the failure panel.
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

				// The loop does not stop at a match, and check boxes are only ever set to true, so
				// several rows sharing the e-mail would add their roles together.
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					if (dr["UserEmail"].ToString() == Session["__AdminUser"].ToString())
					{
						// found our user, lets modify the entry
						txtUserEmail.Text = dr["UserEmail"].ToString();

						// Substring tests: "Admin User" checks both boxes, while "Admin" or "User"
						// checks one.
						if (dr["Roles"].ToString().IndexOf("Admin") != -1)
						{
							cbAdmin.Checked = true;
						}

						if (dr["Roles"].ToString().IndexOf("User") != -1)
						{
							cbUser.Checked = true;
						}

						// Services
						if (dr["Services"].ToString() == "*")
						{
							// "*" means every service, which is radio index 0, so the list is
							// disabled.
							rbServices.SelectedIndex = 0;
							lbServices.Enabled = false;
						}
						else
						{
							rbServices.SelectedIndex = 1;

							string svcs = dr["Services"].ToString();
							// A value with no space is matched whole against item values;
							// otherwise it is split on single spaces, e.g. "a b" gives a and b,
							// and each item whose value appears is selected.
							if (svcs.IndexOf(' ') == -1)
							{
								foreach (ListItem li in lbServices.Items)
								{
									if (li.Value == svcs)
									{
										li.Selected = true;
										break;
									}
								}	
							}
							else
							{
								string[] array = svcs.Split(' ');
								foreach (ListItem li in lbServices.Items)
								{
									if (IsInArray(li.Value, array))
									{
										li.Selected = true;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Exact, case-sensitive match by linear scan; an empty array returns false.
		/// </summary>
		protected bool IsInArray(string item, string[] array)
		{
			foreach (string str in array)
			{
				if (str == item)
				{
					return true;
				}
			}
			return false;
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
			this.cbAdmin.CheckedChanged += new System.EventHandler(this.cbAdmin_CheckedChanged);
			this.rbServices.SelectedIndexChanged += new System.EventHandler(this.rbServices_SelectedIndexChanged);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (!Page.IsValid)
			{
				return;
			}

			bool bFound = false;

			// Load the Users file
			DataSet ds = new DataSet();
			ds.Clear();
				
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

			// Holds the stored password value unless a new one is typed in.
			string pwd = "";
			// Remove the old user and recreate the user with the updated information.
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				// The old password is copied before the row goes, and the break right after Remove
				// avoids enumerating the changed collection.
				if (Session["__AdminUser"].ToString() == dr["UserEmail"].ToString())
				{
					try 
					{
						pwd = dr["UserPassword"].ToString();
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

			// Nothing is written unless the old row was found and removed.
			if (bFound)
			{
				// Determine role
				string role = "";
				// Admin alone gives "Admin", both boxes give "Admin User", user alone gives
				// "User", and neither gives an empty string.
				if (cbAdmin.Checked)
				{
					role = "Admin";
				}
				if (cbUser.Checked)
				{
					if (cbAdmin.Checked)
					{
						role = "Admin User";
					}
					else
					{
						role = "User";
					}
				}

				// Determine accessable service
				StringBuilder service = new StringBuilder();
				// Same rule as when adding: "*" for admins or radio index 0, otherwise the
				// selected values joined by single spaces.
				if (cbAdmin.Checked || rbServices.SelectedIndex == 0)
				{
					service.Append("*");
				}
				else
				{
					bool bFirst = true;
					foreach (ListItem li in lbServices.Items)
					{
						if (li.Selected)
						{
							if (bFirst == false)
							{
								service.Append(" ");
							}

							service.Append(li.Value);
							if (bFirst)
							{
								bFirst = false;
							}
						}
					}
				}

				// Encode password
				if (txtPassword.Text.Length > 3)
				{
					// Only typed passwords of four or more characters replace the stored value;
					// "abc" or an empty box keeps the old one.
					pwd = classes.PasswordHash.Create(txtPassword.Text);
				}
				
				// The edited user is appended at the end of the table, and the e-mail may be
				// changed here.
				DataRow dr = ds.Tables[0].NewRow();
				dr["UserEmail"] = this.txtUserEmail.Text;
				dr["UserPassword"] = pwd;
				dr["Roles"] = role;
				dr["Services"] = service.ToString();
				ds.Tables[0].Rows.Add(dr);
				ds.AcceptChanges();

				try
				{
					// Any exception while writing shows the failure panel instead of the success
					// panel.
					FS = new System.IO.FileStream(path, FileMode.Create, FileAccess.ReadWrite);
					StreamWriter SW = new StreamWriter(FS);
							
					ds.WriteXml(SW);
					SW.Close();
					FS.Close();

					divWait.Visible = false;
					divSuccess.Visible = true;
					divFailure.Visible = false;
				}
				catch
				{
					divWait.Visible = false;
					divSuccess.Visible = false;
					divFailure.Visible = true;
				}
			}
			else
			{
				divFailure.Visible = true;
				divSuccess.Visible = false;
				divWait.Visible = false;
			}
		}

		private void cbAdmin_CheckedChanged(object sender, System.EventArgs e)
		{
			if(cbAdmin.Checked)
			{
				// Unlike the add form, the radio list stays enabled here; only its selection and
				// the services list change.
				rbServices.SelectedIndex = 0;
				lbServices.Enabled = false;
			}
			else
			{
				rbServices.SelectedIndex = 1;
				lbServices.Enabled = true;
			}
		}

		private void rbServices_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(rbServices.SelectedIndex == 0)
			{
				lbServices.Enabled = false;
			}
			else
			{
				lbServices.Enabled = true;
			}
		}
	}
}
