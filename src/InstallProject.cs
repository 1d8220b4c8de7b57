/*
 * Runs after setup has installed the assembly, and writes setup values into the site's two config
 * files. AfterInstall checks that four parameters were given and that web.config and Users.config
 * sit in the folder above the assembly's folder. It then reads each file whole, uses that text as
 * a composite format string and writes the result back over the file.
 */
using System;
using System.ComponentModel;
using System.Security.Principal;
using System.Web.Security;
using System.IO;
using System.Configuration.Install;
using Microsoft.Win32;

namespace pd.net
{
	/// <summary>
	/// Summary description for InstallProject.
	/// </summary>
	[RunInstallerAttribute(true)]
	public class InstallProject : System.Configuration.Install.Installer
	{
		private System.ComponentModel.Container components = null;

		public InstallProject()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when disposing is true, and the base class is
			// called either way; components can still be null here because InitializeComponent
			// never assigns it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.InstallProject_AfterInstall);
			this.AfterRollback += new System.Configuration.Install.InstallEventHandler(this.InstallProject_AfterRollback);

		}
		#endregion

		/// <summary>
		/// All four parameter checks and both file checks run before anything is written, so a
		/// missing value or file throws InstallException and leaves both files unchanged.
		/// </summary>
		private void InstallProject_AfterInstall(object sender, InstallEventArgs e) {
			if (this.Context.Parameters["AUTHUSER"] == null) {
				throw new InstallException("You must specify an Administrative User Name.");				
			}
			if (this.Context.Parameters["AUTHPASS"] == null) {
				throw new InstallException("You must specify an Administrative Password.");
			}
			if (this.Context.Parameters["ADMINUSER"] == null) {
				throw new InstallException("You must enter the system's administrator account.");				
			}
			if (this.Context.Parameters["ADMINPASS"] == null) {
				throw new InstallException("You must enter the system's administrator password.");
			}
			// For an assemblypath such as C:\site\bin\app.dll, myPath is C:\site\bin and
			// parentPath is C:\site.
			string myPath = Path.GetDirectoryName(this.Context.Parameters["assemblypath"]);
			string parentPath = Directory.GetParent(myPath).FullName;
			if (File.Exists(Path.Combine(parentPath, "web.config")) == false) {
				throw new InstallException("Could not find your web.config file, please verify your installer");
			}
			if (File.Exists(Path.Combine(parentPath, "Users.config")) == false) {
				throw new InstallException("Could not find your users.config file, please verify your installer");
			}
			// Both files are read fully before either is opened for writing, because a
			// StreamWriter on the same path truncates the file.
			StreamReader sr = new StreamReader(Path.Combine(parentPath, "web.config"));
			string strWeb = sr.ReadToEnd();
			sr.Close();
			sr = new StreamReader(Path.Combine(parentPath, "Users.config"));
			string strUser = sr.ReadToEnd();
			sr.Close();
			StreamWriter sw = new StreamWriter(Path.Combine(parentPath, "web.config"));
			// Placeholders {0} and {1} in web.config receive the trimmed ADMINUSER and ADMINPASS;
			// any literal brace in the file must be doubled or Format throws FormatException.
			sw.Write(string.Format(strWeb, this.Context.Parameters["ADMINUSER"].Trim(), this.Context.Parameters["ADMINPASS"].Trim() ));
			sw.Flush();
			sw.Close();
			sw = new StreamWriter(Path.Combine(parentPath, "Users.config"));
			// Users.config receives the trimmed AUTHUSER as {0} and, as {1}, the result of
			// PasswordHash.Create on the untrimmed AUTHPASS.
			sw.Write(string.Format(strUser, this.Context.Parameters["AUTHUSER"].Trim(), classes.PasswordHash.Create(this.Context.Parameters["AUTHPASS"])));
			sw.Flush();
			sw.Close();
		}

		private void InstallProject_AfterRollback(object sender, InstallEventArgs e) {
		}

	}
}
