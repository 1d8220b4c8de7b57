using System;
using System.Web;
using pd.net.classes;

namespace pd.net.theme
{

	/// <summary>
	///		Summary description for StartService.
	/// </summary>
	public class StartService : System.Web.UI.UserControl {
		protected System.Web.UI.HtmlControls.HtmlGenericControl divWait;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divSuccess;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divFailure;

		/// <summary>
		/// "done" returns to ViewService.aspx. The service to start comes from session
		/// __ServiceName, not from the query string.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {
			if (Request.QueryString["done"] != null) {
				Response.Redirect("ViewService.aspx", true);
			}

			if (Request.QueryString["now"] == null) {
				divWait.Visible = true;
				divSuccess.Visible = false;
				divFailure.Visible = false;
			} else {
				pd.net.classes.Services svc = new pd.net.classes.Services();
				divWait.Visible = false;

				if (svc.StartService(Session["__ServiceName"].ToString())) {
					// successful start
					divSuccess.Visible = true;
					divFailure.Visible = false;
					// set cache
					pd.net.classes.clsServiceStats clsSvcstat = svc.RetrieveServiceStats();
					HttpContext.Current.Cache.Remove("ServiceStats");
					HttpContext.Current.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2.0), System.TimeSpan.Zero);

					// The selected service held in session is marked running and stored back under
					// the same key.
					pd.net.classes.ListSelection l = (pd.net.classes.ListSelection) Session["__SelectedService"];
					l.ServiceStatus = true;
					Session["__SelectedService"] = l;
				} else {
					// failure
					divSuccess.Visible = false;
					// On failure the cache and the session selection are left untouched.
					divFailure.Visible = true;
				}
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
