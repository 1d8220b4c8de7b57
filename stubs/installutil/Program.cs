// Stand-in for the framework's installutil, whose Mono build passes no parameters to the
// installers and whose Installer.Install raises no events. Usage:
//   mono installutil.exe path/to/assembly.dll KEY=value ...
// It creates each [RunInstaller(true)] Installer of the assembly, fills its Context.Parameters
// from the KEY=value arguments plus assemblypath, and raises the install's events.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

class Program
{
	static int Main(string[] args)
	{
		string assemblyPath = System.IO.Path.GetFullPath(args[0]);
		try
		{
			foreach (Type type in Assembly.LoadFrom(assemblyPath).GetTypes())
			{
				RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
				if (run == null || !run.RunInstaller || !typeof(Installer).IsAssignableFrom(type))
					continue;

				Installer installer = (Installer)Activator.CreateInstance(type);
				installer.Context = new InstallContext();
				for (int i = 1; i < args.Length; i++)
				{
					int eq = args[i].IndexOf('=');
					installer.Context.Parameters[args[i].Substring(0, eq).TrimStart('/', '-')] = args[i].Substring(eq + 1);
				}
				installer.Context.Parameters["assemblypath"] = assemblyPath;

				IDictionary state = new Hashtable();
				foreach (string step in new string[] { "OnBeforeInstall", "OnAfterInstall" })
					typeof(Installer).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] { state });
			}
		}
		catch (TargetInvocationException e)
		{
			Console.Error.WriteLine(e.InnerException.Message);
			return 1;
		}
		Console.WriteLine("The install completed.");
		return 0;
	}
}
