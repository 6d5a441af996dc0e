// Stand-in for Windows' WMI (System.Management): only what DeviceHelper calls. Each class's
// property values come from wmi.txt beside the running program, one "Class.Property=value" a line.
namespace System.Management
{
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;

	public class ManagementObject : IDisposable
	{
		internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

		public object this[string propertyName]
		{
			// An unknown property throws KeyNotFoundException here, where WMI throws
			// ManagementException.
			get { return Properties[propertyName]; }
		}

		public void Dispose()
		{
		}
	}

	public class ManagementClass : ManagementObject
	{
		private readonly string className;

		public ManagementClass(string path)
		{
			className = path;
		}

		public ManagementObjectCollection GetInstances()
		{
			var instance = new ManagementObject();
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wmi.txt");
			foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
			{
				int dot = line.IndexOf('.'), equals = line.IndexOf('=');
				if (dot > 0 && equals > dot && line.Substring(0, dot) == className)
				{
					instance.Properties[line.Substring(dot + 1, equals - dot - 1)] = line.Substring(equals + 1);
				}
			}
			// Gives at most one instance, read from wmi.txt, while WMI can return several.
			return new ManagementObjectCollection(instance.Properties.Count > 0 ? new[] { instance } : new ManagementObject[0]);
		}
	}

	public class ManagementObjectCollection : IEnumerable, IDisposable
	{
		private readonly ManagementObject[] instances;

		internal ManagementObjectCollection(ManagementObject[] instances)
		{
			this.instances = instances;
		}

		public IEnumerator GetEnumerator()
		{
			return instances.GetEnumerator();
		}

		public void Dispose()
		{
		}
	}
}
