// Stand-in for Windows' WMI (System.Management), used off Windows only. It answers the four
// classes that LeadsMonitorForm.savePCConfig asks for from this machine's own files:
// /etc/os-release, /proc/sys/kernel, /etc/machine-id, /proc/cpuinfo and /proc/meminfo.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace System.Management
{
    /// <summary>
    /// Runs a "SELECT * FROM Class" query; a class it does not know gives no objects.
    /// </summary>
    public class ManagementObjectSearcher
    {
        private string className;

        public ManagementObjectSearcher(string queryString)
        {
            className = queryString.Substring(queryString.LastIndexOf(" FROM ", StringComparison.OrdinalIgnoreCase) + 6).Trim();
        }

        public IEnumerable<ManagementObject> Get()
        {
            Dictionary<string, object> properties = new Dictionary<string, object>();
            string machineId = readFirst("/etc/machine-id", "/var/lib/dbus/machine-id");
            switch (className)
            {
                case "Win32_OperatingSystem":
                    Dictionary<string, string> osRelease = readFields("/etc/os-release", '=');
                    properties["Caption"] = (osRelease.ContainsKey("PRETTY_NAME") ? osRelease["PRETTY_NAME"] : osRelease["NAME"]).Trim('"');
                    properties["Version"] = readFirst("/proc/sys/kernel/osrelease");
                    properties["BuildNumber"] = readFirst("/proc/sys/kernel/version");
                    properties["SerialNumber"] = machineId;
                    string installed = File.Exists("/etc/machine-id") ? "/etc/machine-id" : "/etc/hostname";
                    properties["InstallDate"] = ManagementDateTimeConverter.ToDmtfDateTime(File.GetLastWriteTime(installed));
                    break;
                case "Win32_ComputerSystemProduct":
                    string uuid = readFirst("/sys/class/dmi/id/product_uuid");
                    properties["UUID"] = uuid != "" ? uuid.ToUpperInvariant() : Guid.ParseExact(machineId, "N").ToString().ToUpperInvariant();
                    break;
                case "Win32_Processor":
                    Dictionary<string, string> cpu = readFields("/proc/cpuinfo", ':');
                    string name = new[] { "model name", "Model", "Hardware", "cpu model" }.Where(cpu.ContainsKey).Select(key => cpu[key]).FirstOrDefault();
                    // Arm kernels name no model, only the implementer and part codes.
                    properties["Name"] = name ?? ("CPU implementer " + cpu["CPU implementer"] + " part " + cpu["CPU part"]);
                    break;
                case "Win32_PhysicalMemory":
                    string memTotal = readFields("/proc/meminfo", ':')["MemTotal"];
                    properties["Capacity"] = ulong.Parse(memTotal.Split(' ')[0], CultureInfo.InvariantCulture) * 1024;
                    break;
                default:
                    yield break;
            }
            yield return new ManagementObject(properties);
        }

        /// <summary>
        /// The trimmed text of the first of the files that can be read, or "".
        /// </summary>
        private static string readFirst(params string[] paths)
        {
            foreach (string path in paths)
            {
                try
                {
                    string text = File.ReadAllText(path).Trim();
                    if (text != "")
                    {
                        return text;
                    }
                }
                catch (Exception)
                {
                }
            }
            return "";
        }

        /// <summary>
        /// The "key separator value" lines of a file; the first line of each key wins.
        /// </summary>
        private static Dictionary<string, string> readFields(string path, char separator)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int index = line.IndexOf(separator);
                string key = index > 0 ? line.Substring(0, index).Trim() : "";
                if (key != "" && !fields.ContainsKey(key))
                {
                    fields[key] = line.Substring(index + 1).Trim();
                }
            }
            return fields;
        }
    }

    /// <summary>
    /// One answer of a query; reading a property it does not hold throws.
    /// </summary>
    public class ManagementObject
    {
        private Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
        }
    }

    /// <summary>
    /// WMI's DMTF dates: "yyyyMMddHHmmss.ffffff" in local time, then the UTC offset in minutes
    /// with its sign, e.g. "20240131093000.000000-300".
    /// </summary>
    public static class ManagementDateTimeConverter
    {
        public static DateTime ToDateTime(string dmtfDate)
        {
            DateTime time = DateTime.ParseExact(dmtfDate.Substring(0, 21), "yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture);
            int offsetMinutes = int.Parse(dmtfDate.Substring(21), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
            return DateTime.SpecifyKind(time.AddMinutes(-offsetMinutes), DateTimeKind.Utc).ToLocalTime();
        }

        internal static string ToDmtfDateTime(DateTime date)
        {
            int offsetMinutes = (int)TimeZoneInfo.Local.GetUtcOffset(date).TotalMinutes;
            return date.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + (offsetMinutes < 0 ? "-" : "+") + Math.Abs(offsetMinutes).ToString("000", CultureInfo.InvariantCulture);
        }
    }
}
