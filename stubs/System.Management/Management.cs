// Stand-in for the framework's System.Management (WMI), which Mono does not implement, and for the
// Windows service manager behind its Win32_Service class. The services come from the XML file
// named by the PD_SERVICES_FILE environment variable and keep their state in memory for the life
// of the process. Only the members that the panel calls are here. On Windows the framework's
// System.Management takes its place.
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace System.Management
{
	public class ManagementException : Exception
	{
		public ManagementException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// One Win32_Service instance, named by a path such as Win32_Service.Name='Spooler'.
	/// </summary>
	public class ManagementObject
	{
		private static List<Hashtable> services;
		private static uint lastProcessId;
		private string name;

		public ManagementObject(string path)
		{
			int start = path.IndexOf('\'') + 1;
			name = path.Substring(start, path.LastIndexOf('\'') - start).Replace("\\'", "'");
		}

		internal ManagementObject(Hashtable service)
		{
			name = (string)service["Name"];
		}

		public object this[string propertyName]
		{
			get
			{
				lock (typeof(ManagementObject))
				{
					return Find()[propertyName];
				}
			}
		}

		/// <summary>
		/// StartService and StopService return 0 on success, and 10 or 5 when the service already
		/// runs or is already stopped.
		/// </summary>
		public object InvokeMethod(string methodName, object[] args)
		{
			lock (typeof(ManagementObject))
			{
				Hashtable service = Find();
				bool start = methodName == "StartService";
				if (!start && methodName != "StopService")
					throw new ManagementException("Invalid method");
				if ((bool)service["Started"] == start)
					return start ? 10u : 5u;
				service["Started"] = start;
				service["State"] = start ? "Running" : "Stopped";
				service["ProcessId"] = start ? ++lastProcessId : 0u;
				return 0u;
			}
		}

		private Hashtable Find()
		{
			foreach (Hashtable service in Load())
			{
				if ((string)service["Name"] == name)
					return service;
			}
			throw new ManagementException("Not found");
		}

		internal static List<Hashtable> Load()
		{
			lock (typeof(ManagementObject))
			{
				if (services == null)
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(Environment.GetEnvironmentVariable("PD_SERVICES_FILE"));
					services = new List<Hashtable>();
					foreach (XmlElement el in doc.DocumentElement.SelectNodes("Win32_Service"))
					{
						Hashtable service = new Hashtable();
						foreach (XmlAttribute attr in el.Attributes)
							service[attr.Name] = attr.Value;
						service["Started"] = el.GetAttribute("State") == "Running";
						service["ProcessId"] = el.HasAttribute("ProcessId") ? uint.Parse(el.GetAttribute("ProcessId")) : 0u;
						lastProcessId = Math.Max(lastProcessId, (uint)service["ProcessId"]);
						services.Add(service);
					}
				}
				return services;
			}
		}
	}

	/// <summary>
	/// The Win32_Service class; GetInstances lists every service.
	/// </summary>
	public class ManagementClass
	{
		public ManagementClass(string path)
		{
		}

		public ManagementObjectCollection GetInstances()
		{
			ArrayList list = new ArrayList();
			foreach (Hashtable service in ManagementObject.Load())
				list.Add(new ManagementObject(service));
			return new ManagementObjectCollection(list);
		}
	}

	public class ManagementObjectCollection : IEnumerable
	{
		private ArrayList items;

		internal ManagementObjectCollection(ArrayList items)
		{
			this.items = items;
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}
