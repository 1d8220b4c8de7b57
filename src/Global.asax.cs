using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;

namespace pd.net {
	public class Global : System.Web.HttpApplication {

		private System.ComponentModel.IContainer components = null;

		public Global() {
			InitializeComponent();
		}

		protected void Application_Start(Object sender, EventArgs e) {

		}

		protected void Session_Start(Object sender, EventArgs e) {

		}

		protected void Application_BeginRequest(Object sender, EventArgs e) {

		}

		protected void Application_EndRequest(Object sender, EventArgs e) {

		}

		/// <summary>
		/// Runs on every request. For forms users it swaps the principal for a GenericPrincipal
		/// with roles from Users.config, so later role checks in the same request see them.
		/// Anonymous and non-forms users are left unchanged.
		/// </summary>
		protected void Application_AuthenticateRequest(Object src, EventArgs e) {

			if ( HttpContext.Current.User != null ) {
				if ( HttpContext.Current.User.Identity.AuthenticationType == "Forms" ) {
					/*
					 * Retrieve their RoleList and store it inside of a
					 * custom principle.
					 */
					string strQuery = "UserEmail='" + HttpContext.Current.User.Identity.Name.Replace("'", "''") + "'";
					DataSet ds = new DataSet();
					string xmlFile = Server.MapPath("Users.config");

					// Pages in the bin area map one folder too deep, so the parent folder's
					// Users.config is tried second.
					if (File.Exists(xmlFile) == false) {
						if (File.Exists(Server.MapPath("../Users.config")) == true) {
							xmlFile = Server.MapPath("../Users.config"); // this is for BIN area
						} else {
							// no files found - redirect
							HttpContext.Current.User = null;
							// Redirect with true ends the request with a ThreadAbortException, so
							// the file read below is not reached.
							Response.Redirect("Default.aspx", true);
						}
					}

					FileStream fr = new FileStream(xmlFile, FileMode.Open, FileAccess.Read);
					StreamReader sr = new StreamReader(fr);
					ds.ReadXml(sr);
					fr.Close();
					//Tables 0 is the return data set from the query
					DataTable primary = ds.Tables[0];
					//We'll only retrieve the record with their session name
					//If there is more than 1 record, we'll take the first one
					//in the set, but that should never happen.
					DataRow[] drRows = primary.Select(strQuery);
					// A user with no matching row keeps the plain forms principal, which has no
					// roles.
					if(drRows != null && drRows.Length > 0) {
						DataRow drRow = drRows[0];
						//The RoleList column is a space deliminated list of roles
						//they're a member of. We need to split that list up into
						//The array so IsUserRole has something to work with.
						FormsIdentity id = (FormsIdentity) HttpContext.Current.User.Identity;
						// Roles are separated by single spaces, so "admin ops" gives
						// {"admin","ops"}. Two spaces in a row add an empty role name.
						string[] strRoles = drRow["Roles"].ToString().Split(' ');
						HttpContext.Current.User = new System.Security.Principal.GenericPrincipal(id,strRoles);
					}
				}
			}

		}

		protected void Application_Error(Object sender, EventArgs e) {

		}

		protected void Session_End(Object sender, EventArgs e) {

		}

		protected void Application_End(Object sender, EventArgs e) {

		}

		#region Web Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
