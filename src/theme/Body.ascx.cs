/*
 * Renders the service list, the service counts and the toolbar for a page. Page_Load takes service
 * stats from the application cache, reading them afresh when the entry is absent, and shows the
 * counts only to the Admin role. It sets toolbar images from session state and builds the table of
 * services this user may see from the session keys ServicesText and Services. Button handlers
 * mostly redirect to action pages, with each URL prefixed by sBaseURL(), which a subclass
 * overrides for pages in a sub-folder. Stop-all is the one handler that acts here: it stops
 * services itself and refreshes the cached stats.
 */
namespace pd.net.theme {
  using System;
  using System.Data;
  using System.Web;
  using System.Web.UI.WebControls;
  using System.Web.UI.HtmlControls;
  using pd.net.classes;

  /// <summary>
  /// Summary description for body.
  /// </summary>
  public class Body : System.Web.UI.UserControl {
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
    protected System.Web.UI.HtmlControls.HtmlGenericControl divServiceInfo;

    // Added this method to let the web forms
    // in the administrator set a base url matching
    // their sub-folder
    protected virtual string sBaseURL() {
      // Empty for pages at the root; the Administrate Body returns "../", so
      // "../theme/images/button_list.gif" becomes "../../theme/images/button_list.gif".
      return "";
    }

    // determines if item is in array
    protected bool IsInArray(string item, string[] array) {
      foreach (string str in array) {
        if (str == item) {
          return true;
        }
      }
      return false;
    }

    // global vars
    protected bool bEnableStopStart = false;
    protected bool bEnableRestart = false;
    protected classes.Services clsSvc = new pd.net.classes.Services();
    /// <summary>
    /// Replaced in Page_Load by the cached or freshly read stats.
    /// </summary>
    protected clsServiceStats clsSvcstat = new pd.net.classes.clsServiceStats();

    protected void Page_Load(object sender, EventArgs e) {
#region Page Init

      // On a miss the stats are read and cached with an absolute expiry two minutes from now and
      // no sliding expiry, so every request in that window shares the same figures.
      clsSvcstat = (clsServiceStats)HttpContext.Current.Cache["ServiceStats"];
      if (clsSvcstat == null) {
        clsSvcstat = this.clsSvc.RetrieveServiceStats();
        HttpContext.Current.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2), TimeSpan.Zero);
      }
#endregion

#region Button Hide / Show Services Stats
      if (HttpContext.Current.User.IsInRole("Admin")) {
        divServiceInfo.Visible = true;
        Trace.Write("PD Debug", "Showing Service Stats.");
      }
      else {
        divServiceInfo.Visible = false;
        Trace.Write("PD Debug", "Hiding Service Stats - not admin user.");
      }
#endregion

#region Set Button URLs
      ibtnSvcList.ImageUrl = sBaseURL() + "../theme/images/button_list.gif";
      ibtnAbout.ImageUrl = sBaseURL() + "../theme/images/button_about.gif";
      ibtnLogOff.ImageUrl = sBaseURL() + "../theme/images/button_logoff.gif";
      ibtnSvcStartAll.ImageUrl = sBaseURL() + "../theme/images/button_startall.gif";
      ibtnSvcStopAll.ImageUrl = sBaseURL() + "../theme/images/button_stopall.gif";

      classes.ListSelection svc;
      // No selection shows both buttons dead; a selected service with status true shows stop and
      // an active restart, otherwise start and a dead restart.
      if (Session["__SelectedService"] == null) {
        ibtnSvcRestart.ImageUrl = sBaseURL() + "../theme/images/button_restart_dead.gif";
        ibtnSvcStopStart.ImageUrl = sBaseURL() + "../theme/images/button_start_dead.gif";
        Trace.Write("PD Debug", sBaseURL() + "../theme/images/button_start_dead.gif");
      }
      else {
        Trace.Write("PD Debug", sBaseURL() + "../theme/images/button_start_dead.gif");
        svc = (ListSelection)Session["__SelectedService"];
        if (svc.ServiceStatus) {
          ibtnSvcRestart.ImageUrl = sBaseURL() + "../theme/images/button_restart.gif";
          ibtnSvcStopStart.ImageUrl = sBaseURL() + "../theme/images/button_stop.gif";
        }
        else {
          ibtnSvcRestart.ImageUrl = sBaseURL() + "../theme/images/button_restart_dead.gif";
          ibtnSvcStopStart.ImageUrl = sBaseURL() + "../theme/images/button_start.gif";
        }
      }
#endregion

      // displays the Filter / Clear Filter button
      if (Session["__Filter"] == null) {
        ibtnFilter.ImageUrl = sBaseURL() + "../theme/images/button_filter_off.gif";
        // A first visit starts the flag at false, so the filter click handler always finds a
        // value.
        Session["__Filter"] = false;
      }
      else {
        if ((bool)Session["__Filter"]) {
          ibtnFilter.ImageUrl = sBaseURL() + "../theme/images/button_filter.gif";
        }
        else {
          ibtnFilter.ImageUrl = sBaseURL() + "../theme/images/button_filter_off.gif";
        }
      }

      // Blanks out all services to be shown
      // and displays only wanted services
      DataTable dtServices = clsSvcstat.BlankServiceTable;
      // Cleared first so it holds only the rows copied in for this request.
      dtServices.Rows.Clear();

      // Both session values must be set before this control loads, or these lines throw.
      string strFilter = Session["ServicesText"].ToString();

      string[] svcs = (string[])Session["Services"];

      Trace.Write("PD Debug", string.Format("svc = {0}", strFilter));
      // When the filter is not "*", only rows whose ServiceName is in the session array are kept;
      // when it is "*", only rows with IsFireDaemon true are kept.
      foreach (DataRow dr in clsSvcstat.Services.Rows) {
        if (strFilter != "*") {
          if (IsInArray(dr["ServiceName"].ToString(), svcs)) {
            Trace.Write("PD Debug", string.Format("Service: {0} is in the service list.", strFilter));
            // The values are copied through ItemArray because a DataRow cannot belong to two
            // tables.
            dtServices.Rows.Add(dr.ItemArray);
          }
        }
        else {
          if ((bool)dr["IsFireDaemon"]) {
            dtServices.Rows.Add(dr.ItemArray);
          }
        }
      }

      rptSvcs.DataSource = dtServices;
      rptSvcs.DataBind();
      FDServicesRunning.Text = clsSvcstat.FDServicesRunning.ToString();
      FDServicesStopped.Text = clsSvcstat.FDServicesStopped.ToString();
      ServicesRunning.Text = clsSvcstat.ServicesRunning.ToString();
      ServicesStopped.Text = clsSvcstat.ServicesStopped.ToString();

      return;
    }

    #region Service Stat Functions
    /// <summary>
    /// Drops everything up to the first colon, e.g. "FireDaemon Service: Foo" becomes " Foo" with
    /// its leading space; other text is returned unchanged.
    /// </summary>
    protected string TrimFDText(object oService) {
      // Cleans up text in the serviceName
      // for display purposes

      string service = oService.ToString();

      if (service.StartsWith("FireDaemon Service:")) {
        service = service.Substring(service.IndexOf(":") + 1);
      }
      return service;
    }
    #endregion

    #region Button Click Functions
    /// <summary>
    /// A missing flag is set to false; otherwise it is flipped, and the redirect reloads the page
    /// with the new button image.
    /// </summary>
    protected void ibtnFilter_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
      if (Session["__Filter"] == null) {
        Session.Add("__Filter", false);
      }
      else {
        if ((bool)Session["__Filter"]) {
          Session["__Filter"] = false;
        }
        else {
          Session["__Filter"] = true;
        }
      }

      Response.Redirect(sBaseURL() + "Default.aspx", true);

      return;
    }

    protected void ibtnLogOff_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
      System.Web.Security.FormsAuthentication.SignOut();
      // Redirects to the same path after sign-out, so the page is requested again without the
      // forms ticket.
      Response.Redirect(HttpContext.Current.Request.Path);
    }

    protected void ibtnSvcStartAll_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
      Response.Redirect(sBaseURL() + "StartAllServices.aspx", true);
    }

    protected void ibtnSvcStopAll_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
      DataView dv = new DataView(clsSvcstat.Services);
      // Only running FireDaemon services are considered, and of those only the ones this user may
      // use.
      dv.RowFilter = "IsFireDaemon = true AND Running = true";
      foreach (DataRowView drv in dv) {
        if (Session["ServicesText"].ToString() == "*" || IsInArray(drv["ServiceName"].ToString(), (string[])Session["Services"])) {
          clsSvc.StopService(drv["ServiceName"].ToString());
        }
      }

      // Page_Load bound the repeater before this click ran, so this response still shows the
      // earlier states; the refreshed cache entry serves the following requests.
      clsSvcstat = this.clsSvc.RetrieveServiceStats();
      HttpContext.Current.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2), TimeSpan.Zero);
      return;
    }

    /// <summary>
    /// Clearing the selection makes the next load show both start and restart as dead.
    /// </summary>
    protected void ibtnSvcList_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
      try {
        Session.Remove("__SelectedService");
      }
      catch { }

      try {
        Session.Remove("__ServiceName");
      }
      catch { }

      Response.Redirect(sBaseURL() + "Default.aspx");
    }
    #endregion

    #region Button Control Functions

    protected bool ShowStart {
      get {
        return bEnableStopStart;
      }
      set {
        bEnableStopStart = value;
      }
    }

    #endregion

    #region Web Form Designer Generated Code
    override protected void OnInit(EventArgs e) {
      //
      // CODEGEN: This call is required by the ASP.NET Web Form Designer.
      //
      InitializeComponent();
      base.OnInit(e);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.ibtnSvcList.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnSvcList_Click);
      this.ibtnSvcStopStart.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnSvcStopStart_Click);
      this.ibtnSvcRestart.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnSvcRestart_Click);
      this.ibtnSvcStartAll.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnSvcStartAll_Click);
      this.ibtnSvcStopAll.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnSvcStopAll_Click);
      this.ibtnFilter.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnFilter_Click);
      this.ibtnLogOff.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnLogOff_Click);
      this.ibtnAbout.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnAbout_Click);
      this.Load += new System.EventHandler(this.Page_Load);
    }
    #endregion

    /// <summary>
    /// Checks the live status of __ServiceName rather than the cached selection, then opens the
    /// stop or start page; __ServiceName must be set whenever __SelectedService is.
    /// </summary>
    private void ibtnSvcStopStart_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
      if (Session["__SelectedService"] != null) {
        classes.Services mySvcs = new pd.net.classes.Services();
        if (mySvcs.ServiceStatus(Session["__ServiceName"].ToString())) {
          Response.Redirect(sBaseURL() + "StopService.aspx", true);
        }
        else {
          Response.Redirect(sBaseURL() + "StartService.aspx", true);
        }
      }

    }

    /// <summary>
    /// A running service goes to the restart page, and a stopped one to its view page.
    /// </summary>
    private void ibtnSvcRestart_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
      if (Session["__SelectedService"] != null) {
        classes.Services mySvcs = new pd.net.classes.Services();
        if (mySvcs.ServiceStatus(Session["__ServiceName"].ToString())) {
          Response.Redirect(sBaseURL() + "RestartService.aspx", true);
        }
        else {
          Response.Redirect(sBaseURL() + "ViewService.aspx", true);
        }

      }
    }

    protected string MakeLink(object oService) {
      // The service value is inserted through its ToString as it stands, e.g.
      // "ViewService.aspx?ServiceName=X" at the root.
      return string.Format(sBaseURL() + "ViewService.aspx?ServiceName={0}", oService);
    }

    private void ibtnAbout_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
      Response.Redirect(sBaseURL() + "About.aspx", true);
    }
  }
}
