/*
 * Static helpers for agency name to ORI lookup over the constant agency list, whole-file reading
 * split into lines, and an event log that keeps the newest entry at the top.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace LeadsMonitor.Util
{
    internal class UtilityFunctions
    {
        /// <summary>
        /// Searches the agency list in order, comparing the name with each entry's value and
        /// returning that entry's key. The first match wins; no match gives null.
        /// </summary>
        public static string getAgencyORI(string agency)
        {
            for (int i = 0; i < ApplicationConstant.agencyList.Length; i++)
            {
                KeyValuePair entry = ApplicationConstant.agencyList[i];
                if (agency == entry.getValue())
                {
                    return entry.getKey();
                }
            }
            return null;
        }

        /// <summary>
        /// The Agency whose name matches, found as getAgencyORI finds the ORI; null when no entry
        /// matches.
        /// </summary>
        public static Agency getAgencyObject(string agencyName)
        {
            string agencyORI = getAgencyORI(agencyName);
            return agencyORI == null ? null : new Agency(agencyORI, agencyName, null, null);
        }
        /// <summary>
        /// Splits on '\n' only, so Windows line endings leave a trailing '\r' on each line, and a
        /// final newline yields a last empty element. Returns null when the file is absent or
        /// reading throws.
        /// </summary>
        public static string[] readTextFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    StreamReader fileReader = new StreamReader(filePath);
                    string text = fileReader.ReadToEnd();
                    fileReader.Close();
                    return text.Split('\n');
                }
                else
                {
                    return null;
                }

            }
            catch(Exception e)
            {
                Console.WriteLine("Error while reading the file: " + filePath + " - " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Reads the whole existing log, then rewrites the file with the new entry first and the
        /// old text after it, so each call costs the full log size. The log lives under local
        /// application data, not the common folder the other files use.
        /// </summary>
        public static void Log(string message)
        {
            string logEntry = "Log Entry: " + DateTime.Now.ToLongTimeString() + ", " + DateTime.Now.ToLongDateString() + ", " + message;
            string data = "";
            string logsPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string folderPath = Path.Combine(logsPath, "LeadsFileMonitor");
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                string filepath = Path.Combine(folderPath, "eventLogs.txt");
                if (File.Exists(filepath))
                {
                    StreamReader fileReader = new StreamReader(filepath);
                    data = fileReader.ReadToEnd();
                    fileReader.Close();
                }
                StreamWriter fileWriter = File.CreateText(filepath);
                fileWriter.WriteLine(logEntry);
                fileWriter.WriteLine(data);
                fileWriter.Close();
            }
            catch(Exception e)
            {
                Console.WriteLine("Error while writing the logs: " + e.ToString());
            }
        }
    }
}
