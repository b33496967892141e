/*
 * Asks a web service for the latest application version and compares it with the running build to
 * decide whether an update is mandatory, optional or not needed. It can also fetch the new
 * executable, save it to the user's Downloads folder, mark it to run elevated, close the
 * application and launch the saved file. Both operations share one lazily created web service
 * client, and both report failures by logging instead of throwing.
 */
using LeadsMonitor.Util;
using LeadsMonitor.WebServiceClient;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace LeadsMonitor.Controller
{
    class UpdateController
    {
        /// <summary>
        /// Created on first use by either public method and reused afterwards, so checking and then
        /// downloading goes through one client instance.
        /// </summary>
        private LeadsWSClient client;

        /// <summary>
        /// Returns one of three ApplicationConstant update states; any failure, including a
        /// malformed version string, yields UPDATE_NONE.
        /// </summary>
        public string checkUpdate()
        {
            if (client == null)
            {
                client = new LeadsWSClient();
            }

            try
            {
                String currentVersion = Application.ProductVersion;
                String newVersion = client.getVersion();
                if (newVersion != null)
                {

                    // Both versions are expected to have at least four dot-separated numeric
                    // parts; fewer parts or non-numeric text throws and ends in the catch below.
                    String[] currentParts = currentVersion.Split('.');
                    String[] newParts = newVersion.Split('.');

                    if (Convert.ToInt32(newParts[0]) > Convert.ToInt32(currentParts[0]))
                    {
                        return ApplicationConstant.UPDATE_MANDOTORY;
                    }
                    else if (Convert.ToInt32(newParts[0]) < Convert.ToInt32(currentParts[0]))
                    {
                        return ApplicationConstant.UPDATE_NONE;
                    }
                    else if (Convert.ToInt32(newParts[1]) > Convert.ToInt32(currentParts[1]))
                    {
                        return ApplicationConstant.UPDATE_MANDOTORY;
                    }
                    else if (Convert.ToInt32(newParts[1]) < Convert.ToInt32(currentParts[1]))
                    {
                        return ApplicationConstant.UPDATE_NONE;
                    }
                    else if (Convert.ToInt32(newParts[2]) > Convert.ToInt32(currentParts[2]))
                    {
                        return ApplicationConstant.UPDATE_AVAILABLE;
                    }
                    else if (Convert.ToInt32(newParts[2]) < Convert.ToInt32(currentParts[2]))
                    {
                        return ApplicationConstant.UPDATE_NONE;
                    }
                    else if (Convert.ToInt32(newParts[3]) > Convert.ToInt32(currentParts[3]))
                    {
                        return ApplicationConstant.UPDATE_AVAILABLE;
                    }
                }

                // Reached when the service returns null, or when all four parts are equal or only
                // the fourth part is lower.
                return ApplicationConstant.UPDATE_NONE;
            } catch (Exception ex)
            {
                // Because the error is swallowed here, callers cannot tell a failed check from an
                // up-to-date build.
                UtilityFunctions.Log("Error while checking the updates : "+ex.ToString());
                Console.WriteLine(ex.ToString());
                return ApplicationConstant.UPDATE_NONE;
            }
        }

        public void downloadUpdate()
        {
            if (client == null)
            {
                client = new LeadsWSClient();
            }
            try
            {
                // The service sends the whole executable as one Base64 string, so the complete
                // file is held in memory before it is written.
                string exeBase64 = client.getExeFile();
                if (exeBase64 != null)
                {
                    
                    byte[] exeData = Convert.FromBase64String(exeBase64);
                    // The Downloads path is built from the user profile folder.
                    string savePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), @"Downloads\leadsMonitor.exe");

                    // Any earlier file with the same name is overwritten.
                    File.WriteAllBytes(savePath, exeData);

                    try
                    {
                        
                        string appCompatKeyPath = @"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers";

                        // CreateSubKey under HKEY_CURRENT_USER opens the key, or creates it if
                        // needed. Its failures are caught separately, so the saved file is still
                        // launched.
                        using (RegistryKey appCompatKey = Registry.CurrentUser.CreateSubKey(appCompatKeyPath))
                        {
                            if (appCompatKey != null)
                            {
                                // Add the AppCompatFlags for the specified executable
                                appCompatKey.SetValue(savePath.Replace(@"\\", @"\"), "~RUNASADMIN");
                                UtilityFunctions.Log("Compatibility setting updated successfully.");
                            }
                            else
                            {
                                Console.WriteLine("Failed to open or create the registry key.");
                                UtilityFunctions.Log("Failed to open or create the registry key.");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilityFunctions.Log("Error while open or create the registry key : "+ex.ToString());
                        MessageBox.Show("Error while open or create the registry key. Please start the leads monitor application manually from the start menu after the installation process", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // Application.Exit only asks the message loops to close and then returns, so
                    // execution continues and starts the new executable.
                    Application.Exit();

                    try
                    {
                        Process.Start(savePath);
                    } catch (Exception ex)
                    {
                        UtilityFunctions.Log("Error while open the downloaded exe : " + ex.ToString());
                        MessageBox.Show("Error while open the downloaded exe" , "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    UtilityFunctions.Log("Error while download the new version");
                    MessageBox.Show("Error while download the new version", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            catch (Exception ex)
            {
                UtilityFunctions.Log("Error while download the new version : " + ex.ToString());
                Console.WriteLine(ex.ToString());
                MessageBox.Show("Error while download the new version", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }



        }


        /// <summary>
        /// Right now an update is simply the download-and-launch sequence.
        /// </summary>
        public void update()
        {
            downloadUpdate();
        }

        /// <summary>
        /// When an asynchronous download completes, this handler runs the full download-and-launch
        /// sequence again.
        /// </summary>
        private void Web_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            downloadUpdate();
        }

    }
}
