/*
 * Carries nine text details of the machine, which MonitorService.getDeviceInfo reads from the
 * pcConfiguration file and attaches to every upload request. Each value is exposed both as a
 * public auto-property and as a get and set method pair over that same property, so both routes
 * read and write one value.
 */
namespace LeadsMonitor.Util
{
    class DeviceConfiguration
    {
        /// <summary>
        /// Public, so that Json.NET sends them under these names; the code sets and reads them
        /// through the get and set methods below.
        /// </summary>
        public string deviceId  {get; set; }
        public string deviceName { get; set; }
        public string osBuild { get; set; }
        public string osInstallDate { get; set; }
        public string osVersion { get; set; }
        public string osName { get; set; }
        public string processorName { get; set; }
        public string productId { get; set; }
        public string systemType { get; set; }

        /// <summary>
        /// Used by getDeviceInfo, which then fills each value through the setters; anything not set
        /// stays null.
        /// </summary>
        public DeviceConfiguration() { }
        /// <summary>
        /// The parameters come in a different order from the properties: device name, system type,
        /// OS name, OS version, OS build, product ID, install date, device ID, processor name. All
        /// are strings, so a call that swaps two still compiles.
        /// </summary>
        public DeviceConfiguration(string deviceName, string systemType, string osName, string osVersion, string osBuild, string productId, string osInstallDate, string deviceId, string processorName)
        {
            this.deviceId = deviceId;
            this.deviceName = deviceName;
            this.osBuild = osBuild;
            this.osInstallDate = osInstallDate;
            this.osVersion = osVersion;
            this.osName = osName;
            this.processorName = processorName;
            this.productId = productId;
            this.systemType = systemType;
        }

        /// <summary>
        /// This and the other setter and getter pairs add no checks, so null and empty strings pass
        /// straight through.
        /// </summary>
        public void setDeviceId(string deviceId)
        {
            this.deviceId = deviceId;
        }

        public string getDeviceId()
        {
           return deviceId;
        }

        public void setDeviceName(string deviceName)
        {
            this.deviceName = deviceName;
        }

        public string getDeviceName()
        {
            return deviceName;
        }

        public void setOsBuild( string osBuild)
        {
            this.osBuild = osBuild;
        }

        public string getOsBuild()
        {
            return osBuild;
        }

        public void setOsInstallDate(string osInstallDate)
        {
            this.osInstallDate = osInstallDate;
        }

        public string getOsInstallDate()
        {
            return osInstallDate;
        }

        public void setOsVersion(string osVersion)
        {
            this.osVersion = osVersion;
        }

        public string getOsVersion(){ 
            return osVersion;
        }

        public void setOsName(string osName)
        {
            this.osName = osName;
        }

        public string getOsName()
        {
            return osName;
        }

        public void setProcessorName(string processorName)
        {
            this.processorName = processorName;
        }

        public string getProcessorName()
        {
            return processorName;
        }

        public void setProductId(string productId)
        {
            this.productId = productId;
        }

        public string getProductId()
        {
            return productId;
        }

        public void setSystemType(string systemType)
        {
            this.systemType = systemType;
        }

        public string getSystemType()
        {
            return systemType;
        }


    }
}
