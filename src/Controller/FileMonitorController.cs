/*
 * Watches one folder on a background thread and uploads each file it has not sent before to the
 * web service. About every three seconds Run lists the folder, newFiles drops any name already in
 * the uploadedFiles store under the common application data config folder, and each remaining file
 * is Base64-encoded and passed to upload. upload fills the shared request with the agency ORI,
 * file type, token, client version and PC details before sending. On an OK status the outcome is
 * recorded, the file is copied into the store so later scans skip it, and removal of both copies
 * is scheduled. setRunning must come before Start, and setStopping ends the loop at its next
 * wake-up.
 */
using LeadsMonitor.FileController;
using LeadsMonitor.Util;
using LeadsMonitor.WebServiceClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Security.AccessControl;
using System.Management;
using System.Threading.Tasks;

namespace LeadsMonitor.Controller
{
    internal class FileMonitorController
    {
        /// <summary>
        /// Only the top-level files of this folder are scanned, because Directory.GetFiles is
        /// called without a search option.
        /// </summary>
        private string folderToMonitor;
        private string securityToken;
        private string agency;
        /// <summary>
        /// Holds the current worker. Run compares itself with this field, so replacing or clearing
        /// it tells an older loop to exit.
        /// </summary>
        private Thread scanThread;
        /// <summary>
        /// Run reads this after each sleep. setRunning sets it and setStopping clears it.
        /// </summary>
        private bool running = false;
        private LeadsWSClient client = new LeadsWSClient();
        /// <summary>
        /// One request object serves every upload. upload overwrites each field it sets before
        /// every send.
        /// </summary>
        LeadsWSRequest request = new LeadsWSRequest();
        TextFileController textFileController = new TextFileController();

        public FileMonitorController(string folderToMonitor, string securityToken, string agency)
        {
            this.folderToMonitor = folderToMonitor;
            this.securityToken = securityToken;
            this.agency = agency;
        }

        /// <summary>
        /// Starts a scan thread, reusing one only if it has never been started. Any failure is
        /// logged and shown in a message box.
        /// </summary>
        public void Start()
        {
            try
            {
                // Reached on the first call, or after setStopping has cleared the field.
                if (scanThread == null)
                {
                    scanThread = new Thread(Run);
                }

                // If the old thread is still alive it keeps running until it next wakes up and
                // finds it has been replaced.
                if (scanThread.ThreadState == System.Threading.ThreadState.Unstarted)
                {
                    scanThread.Start();
                }
                else
                {
                    scanThread = new Thread(Run);
                    scanThread.Start();
                }
            }
            catch (Exception ex) 
            {
                UtilityFunctions.Log("Error while starting the monitoring process: " + ex.Message);
                MessageBox.Show("Error while starting the monitoring process: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs only while the running flag is set and this is the current scan thread; setRunning
        /// must be called before Start or the loop exits after its first sleep.
        /// </summary>
        public void Run()
        {
            while (true)
            {
                try
                {
                    // The sleep comes before the check, so the first scan runs three seconds after
                    // Start, and a stop takes effect within one interval.
                    Thread.Sleep(3000);
                    {
                        // A loop left over from an earlier Start fails the second test once Start
                        // has replaced the field, so it returns.
                        if (!running || scanThread != Thread.CurrentThread)
                        {
                            return;
                        }
                        else
                        {
                            string content = null;
                            string[] monitorFile = null;
                            try
                            {
                                // If listing fails, monitorFile stays null. newFiles then throws
                                // on the null, and the outer catch logs that before the next
                                // interval.
                                monitorFile = Directory.GetFiles(folderToMonitor);
                            }
                            catch (Exception e)
                            {
                                UtilityFunctions.Log("Error while read the " + folderToMonitor + " path : " + e.ToString());
                                MessageBox.Show("Access denied. Please provide the read and write access to " + folderToMonitor, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            var files = newFiles(monitorFile);
                            foreach (string file in files)
                            {
                                byte[] bytes = File.ReadAllBytes(file);
                                if (bytes != null)
                                {
                                    content = Convert.ToBase64String(bytes);
                                }
                                // An empty file gives an empty Base64 string. It is skipped
                                // without being recorded or copied, so it is offered again on
                                // every scan.
                                if (!(String.IsNullOrEmpty(content)))
                                {
                                    HttpStatusCode response = upload(content, file);
                                    if (response == HttpStatusCode.OK)
                                    {
                                        // Only the latest outcome survives, because
                                        // writeFileUploadedDetails overwrites its file on each
                                        // call.
                                        textFileController.writeFileUploadedDetails(DateTime.Now.ToString(), "UPLOADED");
                                        UtilityFunctions.Log(Path.GetFileName(file) + " File upload to service successfully");
                                        // newFiles later matches this store copy by file name,
                                        // which stops the file being sent again.
                                        copyFile("uploadedFiles", file);
                                        // The first path is the monitored file and the second is
                                        // its copy in the store. Deleting both means a new file
                                        // with the same name would be uploaded later.
                                        string[] paths = new string[]
                                        {
                                            Path.Combine(folderToMonitor, Path.GetFileName(file)),
                                            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder, "uploadedFiles", Path.GetFileName(file))
                                        };
                                        // The task is not awaited; deletion of the file and its
                                        // store copy runs a week later only if the process is
                                        // still alive.
                                        var task = ScheduleFileRemoval(paths);
                                    }
                                    else
                                    {
                                        // A failed upload is not copied to the store, so the same
                                        // file is tried again on the next scan.
                                        textFileController.writeFileUploadedDetails(DateTime.Now.ToString(), "ERRORED");
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception, such as a failed file read, abandons the rest of this scan's
                    // files. The loop then sleeps and scans again.
                    Console.WriteLine(e.Message);
                    UtilityFunctions.Log("Error while monitoring process : " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the given paths minus any whose file name matches a file in the uploadedFiles
        /// store. Matching uses ordinal, case-sensitive string equality on names only. Example:
        /// monitored a.txt and b.txt with a.txt in the store gives just b.txt.
        /// </summary>
        public string[] newFiles(string[] monitorFiles)
        {
            List<string> files = new List<string>(monitorFiles);
            try
            {
                string logsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder);
                string[] uploadedFiles = null;
                // With no store yet, nothing has been uploaded, so every file counts as new.
                if (!Directory.Exists(Path.Combine(logsPath, "uploadedFiles")))
                {
                    return files.ToArray();
                }
                try
                {
                    uploadedFiles = Directory.GetFiles(Path.Combine(logsPath, "uploadedFiles"));
                }
                catch (Exception e)
                {
                    UtilityFunctions.Log("Error while read the " + Path.Combine(logsPath, "uploadedFiles") + " path : " + e.ToString());
                    MessageBox.Show("Access denied. Please provide the read and write access to " + Path.Combine(logsPath, "uploadedFiles"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Without the store nothing is known to be sent, so nothing is sent this scan.
                    return new string[0];
                }
                if (uploadedFiles.Length != 0)
                {
                    foreach (string file in monitorFiles)
                    {
                        foreach (string uploadedFile in uploadedFiles)
                        {
                            if (Path.GetFileName(uploadedFile) == Path.GetFileName(file))
                            {
                                // Removes the first entry equal to this full path. The inner loop
                                // keeps comparing even after a match.
                                files.Remove(file);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On other errors, the list is returned with whatever filtering was done before
                // the failure.
                UtilityFunctions.Log("Error while filtering the new files: " + e.ToString());
                Console.WriteLine(e.Message);
            }
            return files.ToArray();
        }
        /// <summary>
        /// Agency "EVNOREN" is classified by file-name prefix; everyone else by searching the
        /// content for the response tags, driver before vehicle. Returns null if the file cannot be
        /// read.
        /// </summary>
        public string getFileType(string filePath)
        {
            string fileContent = null;
            string type = null;
            try
            {
                String filename = System.IO.Path.GetFileName(filePath);

                // The content is read even when the file name decides the type, so an unreadable
                // file yields null for every agency.
                fileContent = File.ReadAllText(filePath, Encoding.UTF8);
                // The prefix test is case-sensitive, so a name starting with "nam" falls through
                // to the content checks.
                if ( agency == "EVNOREN" && filename.StartsWith("NAM"))
                {
                    type = ApplicationConstant.DRIVER_RESPONSE_NAP_TAG;
                }
                else if (agency == "EVNOREN" && filename.StartsWith("VEH"))
                {
                    type = ApplicationConstant.VEHICLE_RESPONSE_NAP_TAG;
                }
                else if (fileContent.Contains(ApplicationConstant.DRIVER_RESPONSE_TAG))
                {
                    type = ApplicationConstant.DRIVER_RESPONSE_TAG;
                }
                else if (fileContent.Contains(ApplicationConstant.VEHICLE_RESPONSE_TAG))
                {
                    type = ApplicationConstant.VEHICLE_RESPONSE_TAG;
                }
                else
                {
                    // A file that matches neither the name rules nor either tag gets the other
                    // tag.
                    type = ApplicationConstant.OTHER_RESPONSE_TAG;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return type;
        }
        /// <summary>
        /// Fills the shared request from the file and this controller's state, and returns the
        /// status that the client reports. The client turns any exception into InternalServerError,
        /// so Run treats that case as a failed upload.
        /// </summary>
        public HttpStatusCode upload(string content, string file)
        {
            if (textFileController == null)
            {
                textFileController = new TextFileController();
            }
            request.setFileData(content);
            // Null when the agency name is not in the agency list.
            request.setAgencyORI(UtilityFunctions.getAgencyORI(agency));
            request.setFileName(Path.GetFileName(file));
            // getFileType reads the file a second time, as UTF-8 text. It gives null if that read
            // fails.
            request.setFileType(getFileType(file));
            request.setSecurityToken(securityToken);
            // Application.ProductVersion is the version of the running Windows Forms application.
            request.setClientVersion(Application.ProductVersion);
            request.setAdditionalInfo(getPcInfo());
            return client.sendRequest(request);
        }

        /// <summary>
        /// Builds the device details from the PC configuration file that writePCConfiguration
        /// writes. Each field is looked up by its label with warnings off. A missing file gives
        /// null and a missing label gives an empty string, with no message box.
        /// </summary>
        private DeviceConfiguration getPcInfo()
        {
            if (textFileController == null)
            {
                textFileController = new TextFileController();
            }
            DeviceConfiguration config = new DeviceConfiguration();
            config.setDeviceId(textFileController.readFieldsTextFile(ApplicationConstant.deviceId, ApplicationConstant.pcConfiguration, false));
            config.setDeviceName(textFileController.readFieldsTextFile(ApplicationConstant.deviceName, ApplicationConstant.pcConfiguration, false));
            config.setOsBuild(textFileController.readFieldsTextFile(ApplicationConstant.osBuild, ApplicationConstant.pcConfiguration, false));
            config.setOsInstallDate(textFileController.readFieldsTextFile(ApplicationConstant.osInstallDate, ApplicationConstant.pcConfiguration, false));
            config.setOsVersion(textFileController.readFieldsTextFile(ApplicationConstant.osVersion, ApplicationConstant.pcConfiguration, false));
            config.setOsName(textFileController.readFieldsTextFile(ApplicationConstant.osName, ApplicationConstant.pcConfiguration, false));
            config.setProcessorName(textFileController.readFieldsTextFile(ApplicationConstant.processorName, ApplicationConstant.pcConfiguration, false));
            config.setProductId(textFileController.readFieldsTextFile(ApplicationConstant.productId, ApplicationConstant.pcConfiguration, false));
            config.setSystemType(textFileController.readFieldsTextFile(ApplicationConstant.systemType, ApplicationConstant.pcConfiguration, false));
            return config;
        }

        /// <summary>
        /// Clears the flag and drops the thread reference without waiting for the thread. The loop
        /// sees this after its current sleep, and a later Start creates a new thread.
        /// </summary>
        public void setStopping()
        {
            running = false;
            if (scanThread != null)
            {
                scanThread = null;
            }
        }

        /// <summary>
        /// Must be called before Start. Otherwise Run returns after its first sleep.
        /// </summary>
        public void setRunning()
        {
            running = true;
        }

        /// <summary>
        /// The source stays in the monitored folder.
        /// </summary>
        public void copyFile(string folderName, string file)
        {
            // Copies the file into the named folder under the common application data config
            // folder, creating that folder when it is absent.
            string logsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder);
            string targetPath = Path.Combine(logsPath, folderName);
            if (!Directory.Exists(targetPath))
            {
                try
                {
                    Directory.CreateDirectory(targetPath);
                }
                catch (Exception e)
                {
                    // Even when creation fails, the copy below is still attempted, and its own
                    // failure is logged.
                    UtilityFunctions.Log("Error while creating the directory of " + targetPath + " : " + e.ToString());
                    MessageBox.Show("Access denied. Please provide the read and write access to " + targetPath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            string fileName = Path.GetFileName(file);
            string destFile = Path.Combine(targetPath, fileName);
            try
            {
                // File.Copy is called without overwrite, so it throws if a file of that name is
                // already there. That error is only logged.
                File.Copy(file, destFile);
                UtilityFunctions.Log("Moved " + fileName + " to " + destFile);
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error moving " + fileName + " to " + destFile + ": " + e.Message);
            }

        }

        /// <summary>
        /// Waits seven days on a timer and then deletes the paths. The scan thread has no
        /// synchronization context, so the continuation runs on a thread-pool thread.
        /// </summary>
        private async Task ScheduleFileRemoval(string[] filePaths)
        {
            await Task.Delay(TimeSpan.FromDays(7));

            // Delete the file
            removeFiles(filePaths);
        }

        /// <summary>
        /// Deletes each path that exists and logs each deletion, failure or absence. One failed
        /// path does not stop the others.
        /// </summary>
        private void removeFiles(string[] filePaths) {

            
                foreach (string filePath in filePaths)
                {
                    if (File.Exists(filePath))
                    {
                        try
                        {
                            File.Delete(filePath);
                            Console.WriteLine("File deleted.");
                            UtilityFunctions.Log("File deleted: " + filePath);
                        }
                        catch (Exception e)
                        {
                            UtilityFunctions.Log("Error while deleting the file: " + filePath + " - " + e.ToString());
                            Console.WriteLine("Error while deleting the file.");
                        }
                        
                    }
                    else
                    {
                        UtilityFunctions.Log("File not found: " + filePath);
                        Console.WriteLine("File not found.");
                    }
                }
            
        }
    }
}
