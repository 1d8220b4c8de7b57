/*
 * Adds a user record to the XML user list. On the first request the services list box is filled
 * from the service list, sorted by display name. On postback, the admin check box and the services
 * radio list enable or disable parts of the form. On a valid submit, btnAdd_Click reads the user
 * file and refuses an e-mail that is already present. It then builds the role and services strings
 * from the form, appends a row, rewrites the whole file and redirects to Default.aspx.
 */
namespace pd.net.Administrate.theme
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security;
	using System.IO;
	using System.Text;

	/// <summary>
	///		Summary description for AddUser.
	/// </summary>
	public class AddUser : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.TextBox txtUserEmail;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.TextBox txtPasswordRpt;
		protected System.Web.UI.WebControls.CheckBox cbAdmin;
		protected System.Web.UI.WebControls.CheckBox cbUser;
		protected System.Web.UI.WebControls.ListBox lbServices;
		protected System.Web.UI.WebControls.RadioButtonList rbServices;
		protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.Label lblMsg;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Filled only on the first request, so the items the user selects survive postbacks.
			if (!Page.IsPostBack)
			{
				classes.Services myServices = new pd.net.classes.Services(); 
				// Keys are display names, so the bound list comes out in display-name order;
				// SortedList.Add throws on a repeated display name.
				SortedList svcl = new SortedList();
				DataView dv = new DataView(myServices.GetServiceList());
					
				foreach(DataRowView svc in dv)
				{
					svcl.Add(svc["DisplayName"], svc["ServiceName"]);
				}

				lbServices.DataSource = svcl;
				lbServices.DataBind();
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
			this.cbAdmin.CheckedChanged += new System.EventHandler(this.cbAdmin_CheckedChanged);
			this.rbServices.SelectedIndexChanged += new System.EventHandler(this.rbServices_SelectedIndexChanged);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void cbAdmin_CheckedChanged(object sender, System.EventArgs e)
		{
			if(cbAdmin.Checked)
			{
				rbServices.Enabled = false;
				// Index 0 is the choice that btnAdd_Click stores as "*", so an admin always gets
				// every service.
				rbServices.SelectedIndex = 0;
				lbServices.Enabled = false;
			}
			else
			{
				rbServices.Enabled = true;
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

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(Page.IsValid)
			{
				DataSet ds = new DataSet();
				
				// Looks in the parent folder first, then in the current one; if neither file
				// exists, the parent path is kept and opened below.
				string path = Server.MapPath("../Users.config");
				if(File.Exists(path) == false)
				{
					if(File.Exists(Server.MapPath("Users.config")))
					{
						path = Server.MapPath("Users.config");
					}
				}
			
				FileStream FS = new System.IO.FileStream(path, FileMode.Open, FileAccess.Read);
				StreamReader SR = new StreamReader(FS);
						
				ds.ReadXml(SR);
				FS.Close();

				// Apostrophes are doubled so the e-mail can sit inside the quoted filter, e.g.
				// o'neil becomes 'o''neil'; DataTable comparisons are case-insensitive by default.
				if (ds.Tables[0].Select("UserEmail='" + txtUserEmail.Text.Replace("'", "''") + "'").Length > 0)
				{
					lblMsg.Text = "A user with this e-mail already exists.";
					return;
				}

				// Determine role
				string role = "";
				// Admin alone gives "Admin", both boxes give "Admin User", user alone gives
				// "User", and neither leaves an empty string.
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
				// Otherwise the values of the selected items are joined with single spaces, e.g.
				// "a b"; bFirst keeps a space off the front, and no selection gives an empty
				// string.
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
				string pwd = classes.PasswordHash.Create(txtPassword.Text);

				DataRow dr = ds.Tables[0].NewRow();
				dr["UserEmail"] = this.txtUserEmail.Text;
				dr["UserPassword"] = pwd;
				dr["Roles"] = role;
				dr["Services"] = service.ToString();
				ds.Tables[0].Rows.Add(dr);
				ds.AcceptChanges();

				// FileMode.Create truncates the file, so every row in the DataSet is written back,
				// not only the new one.
				FS = new System.IO.FileStream(path, FileMode.Create, FileAccess.ReadWrite);
				StreamWriter SW = new StreamWriter(FS);
						
				ds.WriteXml(SW);
				SW.Close();
				FS.Close();

				Response.Redirect("Default.aspx");
			}
		}
	}
}
