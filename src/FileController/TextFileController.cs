/*
 * Reads and writes small label-prefixed text files in the common application data config folder:
 * the saved settings, the last upload outcome, single stored values and the PC configuration. Each
 * line is a label constant followed by its value. readFieldsTextFile recovers a value by finding
 * the line that contains the label and deleting the label from it. All writers replace the whole
 * file except writePCConfiguration, which writes only when the file is absent. Failures are
 * logged, and most of them also show an access message box.
 */
using LeadsMonitor.Util;
using System;
using System.IO;
using System.Windows.Forms;

namespace LeadsMonitor.FileController
{
    internal class TextFileController
    {
        public void writeTextFile(string securityToken, string agency, string folderPath)
        {
            // The file-name constant is joined to the folder by plain string concatenation, not
            // Path.Combine, so it must begin with a separator for the file to land inside the
            // folder.
            string textFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder) + ApplicationConstant.configFolderPath;
            try
            {
                // File.CreateText truncates any existing settings file, and the three
                // label-prefixed lines replace it.
                StreamWriter fileWriter = File.CreateText(textFilePath);
                fileWriter.WriteLine(ApplicationConstant.securityToken + securityToken);
                fileWriter.WriteLine(ApplicationConstant.agency + agency);
                fileWriter.WriteLine(ApplicationConstant.folderPath + folderPath);
                fileWriter.Close();
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while saving the configuration file : " + e.ToString());
                MessageBox.Show("Access denied. Please provide the read and write access to " + textFilePath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Console.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// Returns the text of the last line containing val, with carriage returns and every
        /// occurrence of val removed. It returns null when readTextFile gives null, and an empty
        /// string when no line matches or on error. Example: val "LABEL" and line "LABELvalue\r"
        /// give "value".
        /// </summary>
        public string readFieldsTextFile(string val, string fileName, Boolean warningShow)
        {
            string textFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder) + fileName;
            string output = "";
            try
            {
                string[] lines = UtilityFunctions.readTextFile(textFilePath);
                if(lines == null || lines.Length == 0)
                {
                    return null;
                }
                foreach (string line in lines)
                {
                    // Contains matches anywhere in the line, so a label that is also part of
                    // another label or value can pick the wrong line.
                    if (line.Contains(val))
                    {
                        output = line.Replace("\r", "").Replace(val, "");
                    }
                }
                return output;
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while reading the configuration file : " + e.ToString());
                if (warningShow)
                {
                    MessageBox.Show("Access denied. Please provide the read and write access to " + textFilePath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Console.WriteLine(e.ToString());
                return output;
            }

        }

        /// <summary>
        /// Replaces the upload details file with one date line and one status line, so only the
        /// latest call survives.
        /// </summary>
        public void writeFileUploadedDetails(string date, string status)
        {
            string textFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder) + ApplicationConstant.fileUploadedDetails;
            try
            {
                StreamWriter fileWriter = File.CreateText(textFilePath);
                fileWriter.WriteLine(ApplicationConstant.uploadedDate + date);
                fileWriter.WriteLine(ApplicationConstant.uploadedStatus + status);
                fileWriter.Close();
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while saving the uploadedDetails file : " + e.ToString());
                MessageBox.Show("Access denied. Please provide the read and write access to " + textFilePath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Keeps only the latest value under its label; each call overwrites the file, which
        /// readFieldsTextFile(label, fileName, ...) reads back.
        /// </summary>
        public void writeFileReadDetails(string value, string label, string fileName)
        {
            string textFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder) + fileName;
            try
            {
                StreamWriter fileWriter = File.CreateText(textFilePath);
                fileWriter.WriteLine(label + value);
                fileWriter.Close();
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while saving the " + fileName + " file : " + e.ToString());
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Writes the nine device fields, each after its label, in the format getPcInfo reads back.
        /// </summary>
        public void writePCConfiguration(DeviceConfiguration config)
        {
            string textFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ApplicationConstant.configFolder) + ApplicationConstant.pcConfiguration;
            try
            {
                // This if governs the whole using statement. An existing file is left untouched,
                // so the stored details are never refreshed.
                if (!File.Exists(textFilePath))
                using (StreamWriter fileWriter = File.CreateText(textFilePath))
                {
                    fileWriter.WriteLine(ApplicationConstant.deviceName + config.getDeviceName());
                    fileWriter.WriteLine(ApplicationConstant.systemType + config.getSystemType());
                    fileWriter.WriteLine(ApplicationConstant.osName + config.getOsName());
                    fileWriter.WriteLine(ApplicationConstant.osVersion + config.getOsVersion());
                    fileWriter.WriteLine(ApplicationConstant.osBuild + config.getOsBuild());
                    fileWriter.WriteLine(ApplicationConstant.productId + config.getProductId());
                    fileWriter.WriteLine(ApplicationConstant.osInstallDate + config.getOsInstallDate());
                    fileWriter.WriteLine(ApplicationConstant.deviceId + config.getDeviceId());
                    fileWriter.WriteLine(ApplicationConstant.processorName + config.getProcessorName());
                }
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while saving the PC information file : " + e.ToString());
                MessageBox.Show("Access denied. Please provide the read and write access to " + textFilePath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Console.WriteLine(e.ToString());
            }
        }
    }
}
