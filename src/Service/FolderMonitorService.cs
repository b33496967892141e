/*
 * Monitors a folder and uploads each of its files once, tracking which were sent by copying them
 * into an uploadedFiles folder under the common application data config folder. readDataSource
 * lists the folder's files, and getNewRecord drops any whose file name already has a copy there.
 * encodeData reads each file as Base64, and postAction makes the copy and schedules removal of
 * both the original and the copy seven days later. Matching is by file name alone, so a new file
 * with the name of one already copied counts as sent while that copy exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using LeadsMonitor.Util;

namespace LeadsMonitor.Service
{
    class FolderMonitorService : MonitorService
    {
        protected override List<Record> getNewRecord(List<Record> data)
        {
            // Starts as a copy of the input so entries can be removed from it while the loop walks
            // the original list.
            List<Record> newFiles = new List<Record>(data);
            try
            {
                String monitoringFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder);
                String[] filePaths = null;

                if (!Directory.Exists(Path.Combine(monitoringFolder, "uploadedFiles")))
                {
                    // With no store folder nothing has been copied yet, so every file counts as
                    // new.
                    return data;
                }
                try
                {
                    filePaths = Directory.GetFiles(Path.Combine(monitoringFolder, "uploadedFiles"));

                }
                catch (Exception e)
                {
                    UtilityFunctions.Log("Error while read the " + Path.Combine(monitoringFolder, "uploadedFiles") + " path : " + e.ToString());
                    System.Windows.Forms.MessageBox.Show("Access denied. Please provide the read and write access to " + Path.Combine(monitoringFolder, "uploadedFiles"), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    // Without the store nothing is known to be sent, so nothing is sent this scan.
                    return new List<Record>();
                }
                if (filePaths.Length > 0)
                {
                    foreach (Record file in data)
                    {
                        foreach (string path in filePaths)
                        {
                            // Example: with report.xml and data.xml in the folder and report.xml
                            // in the store, only data.xml is left.
                            if (Path.GetFileName(path) == file.getName())
                            {
                                newFiles.Remove(file);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while filtering the new files: " + e.ToString());
                Console.WriteLine(e.Message);
            }
            return newFiles;
        }

        protected override void postAction(Record file, string monitoringFolder)
        {
            // The copy comes first because its presence is what marks the file as sent on later
            // passes.
            copyFile("uploadedFiles", file.getData());
            // Paths of the original in the monitored folder and of its copy in the store; both are
            // deleted together.
            string[] filePaths = { Path.Combine(monitoringFolder, Path.GetFileName(file.getData())), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder, "uploadedFiles", Path.GetFileName(file.getData())) };
            // The returned task is not awaited, so postAction returns at once; the delay runs on a
            // timer in this process, and the deletion happens only if the process is still running
            // seven days later.
            Task task = ScheduleFileRemoval(filePaths);
        }

        protected override List<Record> readDataSource(string dataSource)
        {
            string[] filePaths = null;
            List<Record> records = new List<Record>();
            try
            {
                // Only files directly in the folder are listed, not subfolders. On an error the
                // records gathered so far are returned, after a message box that blocks this scan
                // until the user closes it.
                filePaths = Directory.GetFiles(dataSource);
                foreach (string file in filePaths)
                {
                    records.Add(new Record(file, Path.GetFileName(file)));
                }
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while read the " + dataSource + ".: " + e.ToString());
                System.Windows.Forms.MessageBox.Show("Access denied. Please provide the read and write access to " + dataSource, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return records;
        }

        protected override string encodeData(Record record)
        {
            string data = null;
            try
            {
                byte[] buffer = File.ReadAllBytes(record.getData());
                data = Convert.ToBase64String(buffer);
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while encoding the data.: " + e.ToString());
                data = null;
            }
            return data;
        }

        /// <summary>
        /// The source is left in place and later removed by the scheduled deletion.
        /// </summary>
        public void copyFile( string folderName, string file)
        {
            string monitoringFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder);
            string destinationFolder = Path.Combine(monitoringFolder, folderName);

            if (!Directory.Exists(destinationFolder))
            {
                try
                {
                    // If creation fails the message is shown and execution continues, so the copy
                    // below fails and is logged.
                    Directory.CreateDirectory(destinationFolder);

                }
                catch (Exception e)
                {
                    UtilityFunctions.Log("Error while creating the directory of " + destinationFolder + " : " + e.ToString());
                    System.Windows.Forms.MessageBox.Show("Access denied. Please provide the read and write access to " + destinationFolder, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                }
            }
            string fileName = Path.GetFileName(file);
            string destinationPath = Path.Combine(destinationFolder, fileName);

            try
            {
                // Without the overwrite flag File.Copy throws when a file of that name already
                // exists there; that case is logged and the existing copy kept.
                File.Copy(file, destinationPath);
                UtilityFunctions.Log("Moved " + fileName + " to " + destinationPath);
            }
            catch (Exception ex)
            {
                UtilityFunctions.Log("Error moving " + fileName + " to " + destinationPath + ": " + ex.Message);
            }
        }

        private async Task ScheduleFileRemoval(string[] filePaths)
        {
            await Task.Delay(TimeSpan.FromDays(7));
            removeFiles(filePaths);
        }

        private void removeFiles(string[] filePaths)
        {
            // Each path is handled on its own, so a missing or locked file does not stop deletion
            // of the other.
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

        public override bool eligibleDataSource(string datasource)
        {
            bool isEligible = false;
            try
            {
                // True only for an existing directory; a file path or an inaccessible one gives
                // false.
                isEligible = Directory.Exists(datasource);
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while checking eligibility.: " + e.ToString());
            }

            return isEligible;

        }
    }
}
