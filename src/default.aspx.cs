using System;
using System.Web.UI.WebControls;

namespace pd.net {

	/// <summary>
	/// The page derives from PageBase, not Page, so it gets whatever PageBase adds.
	/// </summary>
	public class _default : pd.net.classes.PageBase {
		protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;

		private void Page_Load(object sender, System.EventArgs e) {

		}

		#region Web Form Designer generated code

		override protected void OnInit(EventArgs e) {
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

		/// <summary>
		/// SignOut removes only the forms cookie. The Services and ServicesText session entries set
		/// at logon stay in place.
		/// </summary>
		private void btnSignout_Click( object sender, EventArgs e) {
			System.Web.Security.FormsAuthentication.SignOut();
			Response.Write("Logged Out - cookie deleted");
		}


	}
}
