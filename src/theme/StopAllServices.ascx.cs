/*
 * A user control that stops running FireDaemon services, mirroring the start control. A request
 * without "now" shows only the wait panel. A request with "now" stops each allowed service and
 * shows success. "done" sends the user back to Default.aspx. Every load ends by caching fresh
 * service stats.
 */
using System;
using System.Data;
using System.Web;
using pd.net.classes;

namespace pd.net.theme {
	/// <summary>
	///		Summary description for StopAllServices.
	/// </summary>
	public class StopAllServices : System.Web.UI.UserControl {

		// clsServices
		protected pd.net.classes.Services clsSvc = new pd.net.classes.Services();

		/// <summary>
		/// This initial empty instance is never read: it is replaced by RetrieveServiceStats before
		/// use on every path.
		/// </summary>
		protected pd.net.classes.clsServiceStats clsSvcstat = new pd.net.classes.clsServiceStats();

		protected System.Web.UI.HtmlControls.HtmlGenericControl divWait;

		protected System.Web.UI.HtmlControls.HtmlGenericControl divSuccess;

		private void Page_Load(object sender, System.EventArgs e) {
			if (Request.QueryString["done"] != null) {
				// Redirect with true ends the response, so the rest of Page_Load does not run.
				Response.Redirect("Default.aspx", true);
			}

			if (Request.QueryString["now"] == null) {
				divWait.Visible = true;
				divSuccess.Visible = false;
			} else {
				clsSvcstat = clsSvc.RetrieveServiceStats();
				DataView dview = new DataView(clsSvcstat.Services);
				string svc = (string)Session["ServicesText"];
				string[] services = (string[])Session["Services"];
				Trace.Write("PD Debug", string.Format("svc = {0}", svc));

				// Only FireDaemon rows that are running pass the filter. A ServicesText of "*"
				// stops all of them. Any other value stops only names found in the Services array
				// that Logon split from that text, for example "A B" becomes {"A","B"}.
				dview.RowFilter = "IsFireDaemon = true AND Running = true";
				foreach (DataRowView drv in dview) {
					if (svc != "*") {
						if (IsInArray((string)drv["ServiceName"], services)) {
							Trace.Write("PD Debug", string.Format("Stopping: {0}", drv["ServiceName"]));
							clsSvc.StopService((string) drv["ServiceName"]);
						}
					} else if ((bool)drv["IsFireDaemon"]) {
						Trace.Write("PD Debug", string.Format("Stopping FD: {0}", drv["ServiceName"]));
						clsSvc.StopService((string)drv["ServiceName"]);
					}
				}

				divWait.Visible = false;
				divSuccess.Visible = true;
			}
			// Fetched after the stops so the cache reflects the new states; Insert overwrites any
			// existing "ServiceStats" entry.
			clsSvcstat = clsSvc.RetrieveServiceStats();
			HttpContext.Current.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2.0), System.TimeSpan.Zero);
		}

		/// <summary>
		/// Returns true on the first exact ordinal match; an empty array returns false, and a null
		/// array throws.
		/// </summary>
		protected bool IsInArray(string item, string[] array) {
			foreach (string s in array) {
				if (s == item) {
					return true;
				}
			}
			return false;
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
