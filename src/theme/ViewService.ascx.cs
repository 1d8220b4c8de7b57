/*
 * Shows one service's details from the cached service stats. Page_Load fills the cache when it is
 * empty and takes the service name from the query string, or else from the session. It then checks
 * that name against the user's allowed services and copies the matching row into the labels and
 * images. The reload link refreshes the cache and runs Page_Load again.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using pd.net.classes;

namespace pd.net.theme
{

	/// <summary>
	///		Summary description for ViewService.
	/// </summary>
	public class ViewService : System.Web.UI.UserControl {

		protected System.Web.UI.WebControls.Label txtDisplayName;
		protected System.Web.UI.WebControls.Label txtServiceName;
		protected System.Web.UI.WebControls.Label txtState;
		protected System.Web.UI.WebControls.Label txtStartMode;
		protected System.Web.UI.WebControls.Label txtUser;
		protected System.Web.UI.WebControls.Image imgSvcLogo;
		protected System.Web.UI.WebControls.Image imgState;
		protected System.Web.UI.WebControls.Label lblProcessID;
		protected System.Web.UI.WebControls.Label txtDescription;
		protected System.Web.UI.WebControls.LinkButton lbReloadCache;

		/// <summary>
		/// Used only to fetch stats when the cache entry is missing or a reload is requested.
		/// </summary>
		protected pd.net.classes.Services clsSvc = new pd.net.classes.Services();
		protected pd.net.classes.clsServiceStats clsSvcstat = new pd.net.classes.clsServiceStats();


		private void Page_Load(object sender, System.EventArgs e) {
			// The cache entry expires two minutes after insertion, so null here is expected and
			// triggers a new fetch.
			clsSvcstat=(pd.net.classes.clsServiceStats)HttpContext.Current.Cache["ServiceStats"];
			if (clsSvcstat==null) {
				clsSvcstat = clsSvc.RetrieveServiceStats();
				HttpContext.Current.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2.0), System.TimeSpan.Zero);
			}


			string svc = "";
			// A ServiceName query value wins over the session's __ServiceName; with neither, the
			// user is redirected to Default.aspx.
			if (Request.QueryString["ServiceName"] == null) {
				if (Session["__ServiceName"] == null) {
					Response.Redirect("Default.aspx", true);
				}
				svc = Session["__ServiceName"].ToString();
			} else {
				svc = Request.QueryString["ServiceName"];
			}

			// Check permissions
			if (Session["ServicesText"].ToString() != "*") {
				// Users whose ServicesText is not "*" may only view names listed in their Services
				// array; any other name redirects.
				if (!IsInArray(svc, (string[])Session["Services"])) {
					Response.Redirect("Default.aspx", true);
				}
			}

			DataView dview = new DataView(clsSvcstat.Services);
			// Quotes are doubled for the filter expression, so a name O'x becomes 'O''x'.
			dview.RowFilter = "ServiceName = '" + svc.Replace("'", "''") + "'";
			// An unknown name redirects, and the redirect ends the response, so dview[0] is
			// reached only when a row exists.
			if (dview.Count == 0) {
				Response.Redirect("Default.aspx", true);
			}
			DataRowView drv = dview[0];
			txtDescription.Text = drv["Description"].ToString();
			txtDisplayName.Text = drv["DisplayName"].ToString();
			txtServiceName.Text = drv["ServiceName"].ToString();
			txtStartMode.Text = drv["StartMode"].ToString();
			txtState.Text = drv["State"].ToString();
			txtUser.Text = drv["StartName"].ToString();
			// The process ID label is shown only while Running is true; otherwise it is hidden and
			// the stopped image is used.
			if ((bool)drv["Running"]) {
				lblProcessID.Text = string.Concat("(Process ID: ", drv["ProcessID"].ToString(), ")");
				lblProcessID.Visible = true;
				imgState.ImageUrl = "images/state-Running.gif";
			} else {
				lblProcessID.Visible = false;
				imgState.ImageUrl = "images/state-Stopped.gif";
			}
			if ((bool)drv["IsFireDaemon"]) {
				imgSvcLogo.ImageUrl = "images/logo-fd-18x18.gif";
			} else {
				imgSvcLogo.ImageUrl = "images/logo-service-18x18.gif";
			}

		}

		#region Web Form Designer generated code

		override protected void OnInit( EventArgs e ) {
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
			lbReloadCache.Click += new EventHandler(lbReloadCache_Click);

			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion
		private void lbReloadCache_Click(object sender, EventArgs e) {
			clsSvcstat = clsSvc.RetrieveServiceStats();
			HttpContext.Current.Cache.Remove("ServiceStats");
				HttpContext.Current.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2.0), System.TimeSpan.Zero);
			// The Load event has already run before this click handler, so calling Page_Load again
			// fills the labels from the new cache entry.
			Page_Load(sender, e);
		}

		/// <summary>
		/// Linear, ordinal, case-sensitive search; a null array makes the foreach throw.
		/// </summary>
		protected bool IsInArray(string item, string[] array) {
			foreach (string s in array) {
				if (s == item) {
					return true;
				}
			}
			return false;
		}
	}
}
