using System;
using System.Data;
using System.IO;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace pd.net
{
	/// <summary>
	/// Summary description for logon.
	/// </summary>
	public class Logon : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.Button btnSignOn;
		protected System.Web.UI.WebControls.Label lblMsg;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.CheckBox cbPersist;
		protected System.Web.UI.WebControls.RequiredFieldValidator valPassword;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.RequiredFieldValidator valUser;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden bPostback;

		private void Page_Load(object sender, System.EventArgs e) {
			// detect lack of JavaScript validation on browser
			if ((this.IsPostBack) && (bPostback.Value == "true")) {
				this.Validate();
				btnSignOn_Click(sender, e);
			}
		}

		#region Web Form Designer generated code

		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {
			this.btnSignOn.Click += new System.EventHandler(this.btnSignOn_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSignOn_Click(object sender, System.EventArgs e) {
			if (this.IsValid) {
				// Quotes are doubled so that an address such as o'neil@x stays inside the Select
				// string literal.
				string strQuery = "UserEmail='"+txtEmail.Text.Replace("'", "''")+"'";
				DataSet ds = new DataSet();
				//Users.config contains email address, password and role membership
				FileStream fr = new FileStream(MapPath("Users.config"), FileMode.Open, FileAccess.Read);
				StreamReader sr = new StreamReader(fr); 
				ds.ReadXml(sr);
				fr.Close();

				DataTable primary = ds.Tables[0];
				DataRow[] drRows = primary.Select(strQuery);
				
				if(drRows != null && drRows.Length > 0) {
					bool userAuth = false;
					// loop through each result
					foreach (DataRow drRow in drRows) {
						//Hash the entered password with the stored one's salt
						//and see if they match.
						if (classes.PasswordHash.Matches(txtPassword.Text, drRow["UserPassword"].ToString())) {
							Session.Add("ServicesText", drRow["Services"].ToString());
							// Services is stored twice. The raw text goes under ServicesText,
							// where "*" means every service to the theme controls. The split array
							// goes under Services. A value with no space becomes a one-element
							// array.
							if (drRow["Services"].ToString().IndexOf(' ') != -1) {
								Session.Add("Services", drRow["Services"].ToString().Split(' '));
							} else {
								Session.Add("Services", new string[] {drRow["Services"].ToString()});
							}

							// The cookie is persistent only when cbPersist is ticked. The session
							// entries are already set before the redirect.
							FormsAuthentication.RedirectFromLoginPage(txtEmail.Text, cbPersist.Checked);
							userAuth = true;
							break;
						}
					}
					// The same message is shown for an unknown address and for a wrong password,
					// so the reply does not reveal which one failed.
					if (!userAuth) {
						lblMsg.Text = "Invalid Credentials: Please try again.";
					}
				}
				else {
					lblMsg.Text = "Invalid Credentials: Please try again.";
				}
			}
		}
	}
}
