/*
 * Covers installation, sign-on and log-off, and the main grid's sorting, filter, selection buttons
 * and counts. Install builds a fresh site folder from the src files and the built pd.net.dll, then
 * runs installutil under mono with KEY=value parameters. The other tests use the running site
 * through Browser.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Xunit;

namespace pd.net.Tests
{
	public class SiteTests
	{
		/// <summary>
		/// The parent of the site folder, under which the src and stubs folders are looked up.
		/// </summary>
		static readonly string Root = Directory.GetParent(Browser.Site).FullName;

		static Process Install(string dir, params string[] parameters)
		{
			// bin must exist before the dll is copied. The copies overwrite, so a second install
			// can reuse the same folder.
			Directory.CreateDirectory(Path.Combine(dir, "bin"));
			File.Copy(Path.Combine(Root, "src", "web.config"), Path.Combine(dir, "web.config"), true);
			File.Copy(Path.Combine(Root, "src", "Users.config"), Path.Combine(dir, "Users.config"), true);
			File.Copy(Path.Combine(Browser.Site, "bin", "pd.net.dll"), Path.Combine(dir, "bin", "pd.net.dll"), true);
			// The parameters are joined with spaces and installutil splits each one at its first
			// '=', so a value must not hold a space.
			ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(Root, "stubs", "installutil", "bin", "installutil.exe") + " " + Path.Combine(dir, "bin", "pd.net.dll") + " " + string.Join(" ", parameters));
			start.UseShellExecute = false;
			start.RedirectStandardError = true;
			start.RedirectStandardOutput = true;
			Process p = Process.Start(start);
			p.WaitForExit();
			return p;
		}

		[Fact]
		public void InstallFillsBothFilesAndRefusesAMissingParameter()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Assert.Equal(0, Install(dir, "AUTHUSER=first@example.com", "AUTHPASS=pass1", "ADMINUSER=sysuser", "ADMINPASS=syspass").ExitCode);
			Assert.Contains("userName=\"sysuser\" password=\"syspass\"", File.ReadAllText(Path.Combine(dir, "web.config")));
			string users = File.ReadAllText(Path.Combine(dir, "Users.config"));
			Assert.Contains("<UserEmail>first@example.com</UserEmail>", users);
			// The stored value must be "salt:hash". Rebuilding the hash from the salt with 10000
			// iterations and 20 bytes, as PasswordHash.Create does, must give the stored hash.
			Match stored = Regex.Match(users, "<UserPassword>([^<:]+):([^<]+)</UserPassword>");
			byte[] hash = new Rfc2898DeriveBytes("pass1", Convert.FromBase64String(stored.Groups[1].Value), 10000).GetBytes(20);
			Assert.Equal(Convert.ToBase64String(hash), stored.Groups[2].Value);

			// Without ADMINPASS the installer throws; installutil prints the inner message to
			// standard error and exits with 1.
			Process missing = Install(dir, "AUTHUSER=first@example.com", "AUTHPASS=pass1", "ADMINUSER=sysuser");
			Assert.NotEqual(0, missing.ExitCode);
			Assert.Contains("You must enter the system's administrator password.", missing.StandardError.ReadToEnd());
		}

		[Fact]
		public void SignOnChecksThePassword()
		{
			Browser b = new Browser();
			b.Get("Default.aspx");
			Assert.Equal("/Logon.aspx", b.Address.AbsolutePath);

			Assert.Contains("Invalid Credentials", Browser.SignOn(Browser.Admin, "wrong").Html);
			Assert.Equal("/Default.aspx", Browser.SignOnAdmin().Address.AbsolutePath);
		}

		[Fact]
		public void ServiceListSortsFiltersAndSelects()
		{
			Browser b = Browser.SignOnAdmin();
			Assert.Equal(new[] { "PlainRun", "PlainStop", "WrapRun", "WrapStop", "WrapStop2" }, b.Rows());
			b.PostBack("Name");
			b.PostBack("Name");
			// Two clicks on the Name header leave the list in reverse order.
			Assert.Equal(new[] { "WrapStop2", "WrapStop", "WrapRun", "PlainStop", "PlainRun" }, b.Rows());

			b.Click("Body1$ibtnFilter");
			// The filter keeps the three Wrap rows in the order sorted above; a second click shows
			// all five again.
			Assert.Equal(new[] { "WrapStop2", "WrapStop", "WrapRun" }, b.Rows());
			Assert.EndsWith("button_filter.gif", b.Image("Body1_ibtnFilter"));
			b.Click("Body1$ibtnFilter");
			Assert.Equal(5, b.Rows().Count);

			b.Command("WrapRun", "Select");
			// A running service offers stop and restart, while a stopped one offers start and the
			// dead restart image, whose URL must resolve.
			Assert.EndsWith("button_stop.gif", b.Image("Body1_ibtnSvcStopStart"));
			Assert.EndsWith("button_restart.gif", b.Image("Body1_ibtnSvcRestart"));
			b.Command("PlainStop", "Select");
			Assert.EndsWith("button_start.gif", b.Image("Body1_ibtnSvcStopStart"));
			Assert.EndsWith("button_restart_dead.gif", b.Image("Body1_ibtnSvcRestart"));
			b.Get(b.Image("Body1_ibtnSvcRestart"));
			Assert.Equal("/theme/images/button_restart_dead.gif", b.Address.AbsolutePath);
		}

		[Fact]
		public void CountsAreShownToAdminsOnly()
		{
			Browser b = Browser.SignOnAdmin();
			// From the file: WrapRun runs and WrapStop and WrapStop2 stop, giving 1 and 2. Adding
			// PlainRun and PlainStop gives 2 running and 3 stopped.
			Assert.Equal("1", b.Text("Body1_FDServicesRunning"));
			Assert.Equal("2", b.Text("Body1_FDServicesStopped"));
			Assert.Equal("2", b.Text("Body1_ServicesRunning"));
			Assert.Equal("3", b.Text("Body1_ServicesStopped"));

			Browser.SetUser("user@example.com", "userpass", "User", "*");
			b = Browser.SignOn("user@example.com", "userpass");
			Assert.Equal("/Default.aspx", b.Address.AbsolutePath);
			Assert.DoesNotContain("Body1_divServiceInfo", b.Html);
		}

		[Fact]
		public void LogOffAsksForSignOnAgain()
		{
			Browser b = Browser.SignOnAdmin();
			b.Click("Body1$ibtnLogOff");
			Assert.Equal("/Logon.aspx", b.Address.AbsolutePath);
			// After log-off the cookie no longer signs on, so Default.aspx sends the browser to
			// Logon.aspx again.
			b.Get("Default.aspx");
			Assert.Equal("/Logon.aspx", b.Address.AbsolutePath);
		}
	}
}
