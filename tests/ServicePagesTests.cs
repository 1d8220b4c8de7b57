/*
 * Drives the service pages: viewing a service, starting, stopping and restarting one from the
 * grid, and the start-all and stop-all actions. Each action runs both for the admin and for users
 * limited to some services. A page that acts is fetched with ?now=1 to do the work and with
 * ?done=1 to show the result. The outcome is read from the success and failure div ids and from
 * the state that ViewService.aspx shows.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace pd.net.Tests
{
	/// <summary>
	/// Each test that changes a service's state puts it back, so that the others see tests/services.xml.
	/// </summary>
	public class ServicePagesTests
	{
		/// <summary>
		/// Leaves the browser on the service's view page, which callers use to read the process id.
		/// </summary>
		static string State(Browser b, string service)
		{
			b.Get("ViewService.aspx?ServiceName=" + service);
			return b.Text("ViewService1_txtState");
		}

		// Selects the service in the grid and runs StartService.aspx or StopService.aspx's work.
		static string Control(Browser b, string service, string page)
		{
			// Default.aspx is loaded first because Command searches the current page for the row.
			b.Get("Default.aspx");
			b.Command(service, "Select");
			return b.Get(page + "?now=1");
		}

		[Fact]
		public void ViewShowsTheServiceToThoseWhoMayManageIt()
		{
			Browser b = Browser.SignOnAdmin();
			// Sign-on lands on Default.aspx, so the grid's View link is in hand.
			b.Command("PlainRun", "View");
			Assert.Equal("/ViewService.aspx", b.Address.AbsolutePath);
			Assert.Equal("PanelDaemon - Delta", b.Text("Header1_cTitle"));
			Assert.Equal("Delta", b.Text("ViewService1_txtDisplayName"));
			Assert.Equal("PlainRun", b.Text("ViewService1_txtServiceName"));
			Assert.Equal("Running", b.Text("ViewService1_txtState"));
			Assert.Equal("Auto", b.Text("ViewService1_txtStartMode"));
			Assert.Equal("LocalSystem", b.Text("ViewService1_txtUser"));
			Assert.Equal("Plain, running.", b.Text("ViewService1_txtDescription"));
			// A running service shows a numeric process id; a stopped one has no such label at
			// all.
			Assert.Matches("\\(Process ID: \\d+\\)", b.Text("ViewService1_lblProcessID"));
			b.PostBack("Reload cache");
			Assert.Equal("PlainRun", b.Text("ViewService1_txtServiceName"));

			Assert.Equal("Stopped", State(b, "PlainStop"));
			Assert.DoesNotContain("ViewService1_lblProcessID", b.Html);

			// This user manages only two services, so the grid lists just those, and asking for
			// PlainRun by URL sends them back to Default.aspx.
			Browser.SetUser("limited@example.com", "limitedpass", "User", "PlainStop WrapStop");
			b = Browser.SignOn("limited@example.com", "limitedpass");
			Assert.Equal(new[] { "PlainStop", "WrapStop" }, b.Rows());
			b.Command("WrapStop", "View");
			Assert.Equal("PanelDaemon - FireDaemon Service: Bravo", b.Text("Header1_cTitle"));
			b.Get("ViewService.aspx?ServiceName=PlainRun");
			Assert.Equal("/Default.aspx", b.Address.AbsolutePath);
		}

		// Start a stopped service, or stop a running one, from the grid through Body's button.
		[Theory]
		[InlineData("WrapStop", "StartService", "StopService", "Running")]
		[InlineData("PlainRun", "StopService", "StartService", "Stopped")]
		public void StartOrStopFromTheGrid(string service, string page, string undo, string state)
		{
			Browser b = Browser.SignOnAdmin();
			b.Command(service, "Select");
			// Example: for WrapStop the click leads to StartService.aspx, ?now=1 starts it, and
			// ?done=1 shows Running. Starting it again shows the failure div, because the service
			// already runs; then StopService restores the file's state.
			b.Click("Body1$ibtnSvcStopStart");
			Assert.Equal("/" + page + ".aspx", b.Address.AbsolutePath);
			// The returned page must point on to ?now=1, which the next line fetches to do the
			// work.
			Assert.Contains("url=?now=1", b.Html);
			Assert.Contains(page + "1_divSuccess", b.Get(page + ".aspx?now=1"));
			b.Get(page + ".aspx?done=1");
			Assert.Equal(state, b.Text("ViewService1_txtState"));
			Assert.Contains(page + "1_divFailure", b.Get(page + ".aspx?now=1"));

			Assert.Contains(undo + "1_divSuccess", b.Get(undo + ".aspx?now=1"));
		}

		[Fact]
		public void RestartGivesANewProcess()
		{
			Browser b = Browser.SignOnAdmin();
			// Reads the process id shown before the restart so a new one can be compared.
			State(b, "WrapRun");
			string before = b.Text("ViewService1_lblProcessID");
			b.Get("Default.aspx");
			b.Command("WrapRun", "Select");
			b.Click("Body1$ibtnSvcRestart");
			Assert.Equal("/RestartService.aspx", b.Address.AbsolutePath);
			b.Get("RestartService.aspx?now=1");
			// A restart shows the success divs of both the stop and the start steps.
			Assert.Contains("StopService1_divSuccess", b.Html);
			Assert.Contains("StartService1_divSuccess", b.Html);
			b.Get("RestartService.aspx?done=1");
			Assert.Equal("Running", b.Text("ViewService1_txtState"));
			Assert.NotEqual(before, b.Text("ViewService1_lblProcessID"));
		}

		[Fact]
		public void StartAllRunsTheWrappedServicesTheUserManages()
		{
			Browser b = Browser.SignOnAdmin();
			b.Click("Body1$ibtnSvcStartAll");
			Assert.Equal("/StartAllServices.aspx", b.Address.AbsolutePath);
			Assert.Contains("StartAllServices1_divSuccess", b.Get("StartAllServices.aspx?now=1"));
			// Start-all starts the stopped Wrap services and leaves PlainStop stopped; the next
			// two lines stop them again.
			Assert.Equal("Running", State(b, "WrapStop"));
			Assert.Equal("Running", State(b, "WrapStop2"));
			Assert.Equal("Stopped", State(b, "PlainStop"));
			Control(b, "WrapStop", "StopService.aspx");
			Control(b, "WrapStop2", "StopService.aspx");

			Browser.SetUser("starter@example.com", "starterpass", "User", "WrapStop PlainStop");
			b = Browser.SignOn("starter@example.com", "starterpass");
			b.Get("StartAllServices.aspx?now=1");
			// This user starts only WrapStop; WrapStop2 stays stopped. An admin checks it, since
			// this user may not view it.
			Assert.Equal("Running", State(b, "WrapStop"));
			Assert.Equal("Stopped", State(b, "PlainStop"));
			Control(b, "WrapStop", "StopService.aspx");
			Assert.Equal("Stopped", State(Browser.SignOnAdmin(), "WrapStop2"));
		}

		[Fact]
		public void StopAllEndsTheWrappedServices()
		{
			Browser b = Browser.SignOnAdmin();
			// A plain GET only shows the wait div; ?now=1 does the stopping.
			b.Get("StopAllServices.aspx");
			Assert.Contains("StopAllServices1_divWait", b.Html);
			Assert.Contains("StopAllServices1_divSuccess", b.Get("StopAllServices.aspx?now=1"));
			Assert.Equal("Stopped", State(b, "WrapRun"));
			// Stop-all leaves the Plain service running.
			Assert.Equal("Running", State(b, "PlainRun"));
			Control(b, "WrapRun", "StartService.aspx");

			b.Get("Default.aspx");
			b.Click("Body1$ibtnSvcStopAll");
			Assert.Equal("Stopped", State(b, "WrapRun"));
			Control(b, "WrapRun", "StartService.aspx");

			Browser.SetUser("stopper@example.com", "stopperpass", "User", "PlainRun");
			// This user manages only PlainRun, so stop-all leaves WrapRun running.
			Browser.SignOn("stopper@example.com", "stopperpass").Click("Body1$ibtnSvcStopAll");
			Assert.Equal("Running", State(b, "WrapRun"));
		}

		[Fact]
		public void AboutButtonLeadsToThePage()
		{
			Browser b = Browser.SignOnAdmin();
			b.Click("Body1$ibtnAbout");
			Assert.Equal("/About.aspx", b.Address.AbsolutePath);
		}
	}
}
