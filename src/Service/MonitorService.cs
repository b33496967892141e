/*
 * Runs the common scan-and-upload loop that each monitor subclass customises. process stores its
 * arguments and reads the device details once. On each pass, after a three-second pause, it reads
 * the data source and keeps only the new records. For each one it encodes it, submits it through
 * LeadsWSClient, records the status and on success calls postAction so the subclass marks it sent.
 * startProcess must set the running flag before the first pause ends, or process returns at once;
 * stopProcess clears it, and the loop ends at its next check.
 */
using System;
using LeadsMonitor.Util;
using System.Net;
using System.Threading;
using LeadsMonitor.FileController;
using LeadsMonitor.WebServiceClient;
using System.Collections.Generic;

namespace LeadsMonitor.Service
{
    abstract class MonitorService
    {
        private Boolean running = false;
        private string dataSource;
        private string securityToken;
        private string agency;
        private Thread scanThread;
        private LeadsWSClient client = new LeadsWSClient();
        /// <summary>
        /// One request object is reused for every upload; submitData overwrites each field it sets
        /// before sending.
        /// </summary>
        private LeadsWSRequest request = new LeadsWSRequest();
        private DeviceConfiguration deviceConfiguration;


        protected TextFileController textFileController = new TextFileController();


        protected  abstract List<Record> readDataSource(string dataSource);

        protected abstract List<Record> getNewRecord(List<Record> data);

        protected abstract void postAction(Record data, string datasource);

        protected abstract string encodeData(Record data);

        public abstract bool eligibleDataSource(string datasource);

        public void process(string dataSource, string securityToken, string agency)
        {
            this.dataSource = dataSource;
            this.securityToken = securityToken;
            this.agency = agency;
            this.deviceConfiguration = getDeviceInfo();
            // Blocks the calling thread until running is false; any exception in a pass is logged
            // and the loop goes on to the next pass.
            while (true)
            {
                try
                {
                    Thread.Sleep(3000);
                    if (!running) return;
                    String content = null;
                    List<Record> data = readDataSource(dataSource);
                    // An empty list skips filtering, and the foreach below does nothing.
                    if (data != null && data.Count > 0)
                    {
                        data = getNewRecord(data);
                    }

                    HttpStatusCode statusCode;
                    bool isError = false;
                    foreach (Record record in data)
                    {
                        // After one rejected upload the rest of this pass is skipped; those
                        // records stay unmarked and are read again next pass.
                        if (isError)
                        {
                            break;
                        }
                        UtilityFunctions.Log("Encryption process started for data ID: " + record.getName());
                        content = encodeData(record);
                        UtilityFunctions.Log("Encryption process end for data ID: " + record.getName());
                        // Empty or null content, from a failed encode, skips the record without
                        // stopping the pass.
                        if (!String.IsNullOrEmpty(content))
                        {
                            UtilityFunctions.Log("Uploading process started for data ID "+ record.getName());
                            statusCode = submitData(content, record);
                            UtilityFunctions.Log("Uploading process end for data ID " + record.getName());
                            // Only HttpStatusCode.OK counts as success; any other code, such as
                            // 201 or 500, is treated as an error.
                            if (statusCode == HttpStatusCode.OK)
                            {
                                setDataSubmitingStatus("UPLOADED");
                                UtilityFunctions.Log(record.getName() + " Data upload to service successfully");
                                postAction(record, dataSource);
                            }
                            else
                            {
                                setDataSubmitingStatus("ERRORED");
                                isError = true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    UtilityFunctions.Log("Error while monitoring process : " + e.ToString());
                }
            }
        }

        public void startProcess()
        {
            running = true;
        }

        public void stopProcess()
        {
            // The flag is read only once per pass, after the pause, so a pass already under way
            // finishes its uploads first.
            running = false;
            if (scanThread != null)
            {
                scanThread = null;
            }
        }

        public HttpStatusCode submitData(String content, Record data)
        {
            Agency agencyInfo = UtilityFunctions.getAgencyObject(agency);
            request.setFileData(content);
            request.setAgencyORI(agencyInfo.getAgencyORI());
            // For example, a record named 57 is sent as 57.xml; a null name sends an empty file
            // name.
            request.setFileName(data.getName() != null ? data.getName() + ".xml" : "");
            request.setSecurityToken(securityToken);
            request.setClientVersion(System.Windows.Forms.Application.ProductVersion);
            // The device details are those read when process started, not read again per upload.
            request.setAdditionalInfo(deviceConfiguration);
            return client.sendRequest(request);
        }
            
        /// <summary>
        /// Reads each of the nine device fields by key from the pcConfiguration text file through
        /// TextFileController; called once per process call.
        /// </summary>
        public DeviceConfiguration getDeviceInfo()
        {
            DeviceConfiguration deviceConfiguration = new DeviceConfiguration();
            deviceConfiguration.setDeviceId(textFileController.readFieldsTextFile(ApplicationConstant.deviceId, ApplicationConstant.pcConfiguration, false));
            deviceConfiguration.setDeviceName(textFileController.readFieldsTextFile(ApplicationConstant.deviceName, ApplicationConstant.pcConfiguration, false));
            deviceConfiguration.setOsBuild(textFileController.readFieldsTextFile(ApplicationConstant.osBuild, ApplicationConstant.pcConfiguration, false));
            deviceConfiguration.setOsInstallDate(textFileController.readFieldsTextFile(ApplicationConstant.osInstallDate, ApplicationConstant.pcConfiguration, false));
            deviceConfiguration.setOsVersion(textFileController.readFieldsTextFile(ApplicationConstant.osVersion, ApplicationConstant.pcConfiguration, false));
            deviceConfiguration.setOsName(textFileController.readFieldsTextFile(ApplicationConstant.osName, ApplicationConstant.pcConfiguration, false));
            deviceConfiguration.setProcessorName(textFileController.readFieldsTextFile(ApplicationConstant.processorName, ApplicationConstant.pcConfiguration, false));
            deviceConfiguration.setProductId(textFileController.readFieldsTextFile(ApplicationConstant.productId, ApplicationConstant.pcConfiguration, false));
            deviceConfiguration.setSystemType(textFileController.readFieldsTextFile(ApplicationConstant.systemType, ApplicationConstant.pcConfiguration, false));
            
            return deviceConfiguration;
        }

            
        public void setDataSubmitingStatus(string status)
        {
            // Local time in the current culture's default format is written with the status
            // through writeFileUploadedDetails.
            string timestamp = DateTime.Now.ToString();
            textFileController.writeFileUploadedDetails(timestamp, status);
        }

    }
}
