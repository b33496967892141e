/*
 * Upload payload that upload fills and sendRequest serializes with Newtonsoft. The public property
 * names become the JSON keys, so renaming one changes what the service receives.
 */
using LeadsMonitor.Util;

namespace LeadsMonitor.WebServiceClient
{
    class LeadsWSRequest
    {
        /// <summary>
        /// The raw file bytes as Base64, which Run produces before calling upload.
        /// </summary>
        public string fileData { get; set; } 
        public string agencyORI { get; set; }
        public string fileName { get; set; }
        public string securityToken { get; set; }
        public string fileType { get; set; }
        public string clientVersion { get; set; }
        /// <summary>
        /// Serialized as a nested JSON object built from the stored PC configuration.
        /// </summary>
        public DeviceConfiguration additionalInfo { get; set; }
        public LeadsWSRequest() { }

        public void setAgencyORI(string agencyORI)
        {
            this.agencyORI = agencyORI;
        }

        public string getAgencyORI()
        {
            return this.agencyORI;
        }

        public void setFileData(string fileData)
        {
            this.fileData = fileData;
        }

        public string getFileData()
        {
            return this.fileData;
        }

        public void setFileName(string fileName)
        {
            this.fileName = fileName;
        }

        public string getFileName()
        {
            return this.fileName;
        }

        public void setSecurityToken(string securityToken)
        {
            this.securityToken = securityToken;
        }

        public string getSecurityToken()
        {
            return this.securityToken;
        }

        public void setFileType(string fileType)
        {
            this.fileType = fileType;
        }

        public string getFileType()
        {
            return this.fileType;
        }

        public void setClientVersion(string clientVersion)
        {
            this.clientVersion = clientVersion;
        }

        public string getClientVersion()
        {
            return this.clientVersion;
        }

        public void setAdditionalInfo(DeviceConfiguration additionalInfo)
        {
            this.additionalInfo = additionalInfo;
        }

        public DeviceConfiguration getAdditionalInfo()
        {
            return this.additionalInfo;
        }
    }
}
