/*
 * Monitors a single file and uploads its whole contents whenever its last write time moves past
 * the time saved after the previous upload. readDataSource yields one record naming the file, and
 * getNewRecord keeps or drops it by comparing times. encodeData reads the bytes as Base64, and
 * postAction saves the file's write time as the new mark.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LeadsMonitor.Util;

namespace LeadsMonitor.Service
{
    class FileMonitorService : MonitorService
    {

        protected override List<Record> getNewRecord(List<Record> data)
        {
            List<Record> newFiles = new List<Record>();
            try
            {
                // postAction saves this value with DateTime.ToString, which in the usual formats
                // keeps whole seconds only, and TryParse reads it back under the same current
                // culture; that is why the file time is truncated as well.
                String lastModifiedDate = textFileController.readFieldsTextFile(ApplicationConstant.lastModified, ApplicationConstant.fileUploadedTimeDetails, false);
                // Only the first record is used; the caller passes a non-empty list, and an empty
                // one would throw here and be logged with nothing returned.
                Record file = data.First();
                DateTime fileModifiedTime = File.GetLastWriteTime(file.getData());
                if (String.IsNullOrEmpty(lastModifiedDate))
                {
                    newFiles = new List<Record>(data);
                }
                else
                {
                    DateTime saveDate;
                    // A saved value that does not parse leaves the result empty.
                    if (DateTime.TryParse(lastModifiedDate, out saveDate))
                    {
                        // Truncate both times to whole seconds so that sub-second ticks do not affect the comparison
                        fileModifiedTime = fileModifiedTime.AddTicks(-(fileModifiedTime.Ticks % TimeSpan.TicksPerSecond));
                        saveDate = saveDate.AddTicks(-(saveDate.Ticks % TimeSpan.TicksPerSecond));
                        // Example: saved 10:00:05 and a write at 10:00:05.700 truncate to equal
                        // times, so nothing is sent; a write at 10:00:06 is sent.
                        if (fileModifiedTime > saveDate)
                        {
                            newFiles = new List<Record>(data);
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
            DateTime fileModifiedTime = File.GetLastWriteTime(file.getData());
            // Stores the file's current write time under lastModified in the upload time details
            // file, the value getNewRecord reads back on the next pass.
            textFileController.writeFileReadDetails(fileModifiedTime.ToString(), ApplicationConstant.lastModified, ApplicationConstant.fileUploadedTimeDetails);
        }

        protected override List<Record> readDataSource(string dataSource)
        {
            List<Record> records = new List<Record>();
            try
            {
                records.Add(new Record(dataSource, Path.GetFileName(dataSource)));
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
                data =  Convert.ToBase64String(buffer);
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while encoding the data.: " + e.ToString());
                data = null;
            }
            return data;
        }

        public override bool eligibleDataSource(string datasource)
        {
            bool isEligible = false;
            try
            {
                // File.Exists gives false rather than throwing for a directory, a missing file or
                // one the process cannot check, so a folder path is not eligible here.
                isEligible = File.Exists(datasource);
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while checking eligibility.: " + e.ToString());
            }

            return isEligible;
        }
    }
}
