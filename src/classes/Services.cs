using System;
using System.Data;
using System.Management;

namespace pd.net.classes
{
	/// <summary>
	/// Reads and controls the machine's services through WMI (Win32_Service).
	/// </summary>
	public class Services
	{
		public Services()
		{
		}

		/// <summary>
		/// One row per installed service, in BlankServiceTable's columns, with the counts filled.
		/// </summary>
		public clsServiceStats RetrieveServiceStats()
		{
			clsServiceStats stats = new clsServiceStats();
			DataTable dt = stats.BlankServiceTable.Clone();

			foreach (ManagementObject mo in new ManagementClass("Win32_Service").GetInstances())
			{
				string path = Convert.ToString(mo["PathName"]);
				bool running = Convert.ToBoolean(mo["Started"]);
				bool fd = path.IndexOf("FireDaemon.exe") != -1;

				dt.Rows.Add(new object[] {
					Convert.ToString(mo["Caption"]),
					Convert.ToString(mo["Description"]),
					Convert.ToString(mo["DisplayName"]),
					fd,
					path,
					Convert.ToInt32(mo["ProcessId"]),
					running,
					Convert.ToString(mo["Name"]),
					Convert.ToString(mo["StartMode"]),
					Convert.ToString(mo["StartName"]),
					Convert.ToString(mo["State"]) });

				if (running)
				{
					stats.ServicesRunning++;
					if (fd)
						stats.FDServicesRunning++;
				}
				else
				{
					stats.ServicesStopped++;
					if (fd)
						stats.FDServicesStopped++;
				}
			}

			stats.Services = dt;
			return stats;
		}

		public DataTable GetServiceList()
		{
			return RetrieveServiceStats().Services;
		}

		public bool StartService(string name)
		{
			return InvokeServiceMethod(name, "StartService");
		}

		public bool StopService(string name)
		{
			return InvokeServiceMethod(name, "StopService");
		}

		/// <summary>
		/// True when the service runs.
		/// </summary>
		public bool ServiceStatus(string name)
		{
			return Convert.ToBoolean(GetService(name)["Started"]);
		}

		private ManagementObject GetService(string name)
		{
			return new ManagementObject("Win32_Service.Name='" + name.Replace("'", "\\'") + "'");
		}

		// The method's return value 0 means success; an unknown service throws.
		private bool InvokeServiceMethod(string name, string method)
		{
			try
			{
				return Convert.ToInt32(GetService(name).InvokeMethod(method, null)) == 0;
			}
			catch (ManagementException)
			{
				return false;
			}
		}
	}
}
