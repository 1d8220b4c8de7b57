/*
 * Guards each page the header is placed on and sets the page title. On load it checks session for
 * ServicesText; when that is absent it signs the user out of forms authentication and redirects to
 * the current path. Otherwise the title shows the service friendly name that the service list
 * stores when a service is viewed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace pd.net.theme
{
	/// <summary>
	///		Summary description for Header.
	/// </summary>
	public class Header : System.Web.UI.UserControl
	{

		protected System.Web.UI.WebControls.ImageButton ibtnSvcList;
		protected System.Web.UI.WebControls.ImageButton ibtnSvcStopStart;
		protected System.Web.UI.WebControls.ImageButton ibtnSvcRestart;
		protected System.Web.UI.WebControls.ImageButton ibtnSvcStartAll;
		protected System.Web.UI.WebControls.ImageButton ibtnSvcStopAll;
		protected System.Web.UI.WebControls.ImageButton ibtnFilter;
		protected System.Web.UI.WebControls.ImageButton ibtnLogOff;
		protected System.Web.UI.WebControls.ImageButton ibtnAbout;
		protected System.Web.UI.WebControls.Repeater rptSvcs;

		protected System.Web.UI.WebControls.Label FDServicesRunning;
		protected System.Web.UI.WebControls.Label ServicesRunning;
		protected System.Web.UI.WebControls.Label FDServicesStopped;
		protected System.Web.UI.WebControls.Label ServicesStopped;

		protected System.Web.UI.HtmlControls.HtmlGenericControl cTitle;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing ServicesText means the session no longer holds the user's service list,
			// which the service list control also depends on.
			if (Session["ServicesText"] == null)
			{
				FormsAuthentication.SignOut();
				// Passing true ends the response here, so the title code below never runs for a
				// signed-out request.
				Response.Redirect(HttpContext.Current.Request.Path, true);
			}

			if (Session["__ServiceFriendlyName"] != null)
			{
				cTitle.InnerText = "PanelDaemon - " + Session["__ServiceFriendlyName"].ToString();
			}
			else
			{
				cTitle.InnerText = "PanelDaemon";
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
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
