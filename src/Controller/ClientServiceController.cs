using LeadsMonitor.FileController;
using LeadsMonitor.Service;
using LeadsMonitor.Util;
using System.IO;
using System.Threading;

namespace LeadsMonitor.Controller
{
    /// <summary>
    /// Runs the background monitor for the saved data source: a single file or a SQL Server. A
    /// folder is left to the window's FileMonitorController, so no service is started for it.
    /// </summary>
    internal class ClientServiceController
    {
        private static MonitorService monitorService;

        /// <summary>
        /// Reads the saved source, key and agency, and on a background thread runs the first
        /// service whose eligibleDataSource accepts the source; it runs until stopService.
        /// </summary>
        public static void startService()
        {
            TextFileController textFileController = new TextFileController();
            string dataSource = textFileController.readFieldsTextFile(ApplicationConstant.folderPath, ApplicationConstant.configFolderPath, false);
            string securityToken = textFileController.readFieldsTextFile(ApplicationConstant.securityToken, ApplicationConstant.configFolderPath, false);
            string agency = textFileController.readFieldsTextFile(ApplicationConstant.agency, ApplicationConstant.configFolderPath, false);

            if (string.IsNullOrEmpty(dataSource) || Directory.Exists(dataSource))
            {
                return;
            }

            Thread serviceThread = new Thread(delegate ()
            {
                foreach (MonitorService service in new MonitorService[] { new FileMonitorService(), new DatabaseMonitorService() })
                {
                    if (service.eligibleDataSource(dataSource))
                    {
                        monitorService = service;
                        UtilityFunctions.Log("Monitoring service is Starting for " + dataSource);
                        service.startProcess();
                        service.process(dataSource, securityToken, agency);
                        return;
                    }
                }
                UtilityFunctions.Log("No monitoring service accepts the data source " + dataSource);
            });
            serviceThread.IsBackground = true;
            serviceThread.Start();
        }

        /// <summary>
        /// Stops the running service, if any; it ends after its current scan.
        /// </summary>
        public static void stopService()
        {
            if (monitorService != null)
            {
                monitorService.stopProcess();
                monitorService = null;
                UtilityFunctions.Log("Monitoring service is Stopped");
            }
        }
    }
}
