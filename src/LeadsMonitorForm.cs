/*
 * A Windows Forms window that collects a key, an agency and a directory, saves them through
 * TextFileController, checks them with the web service and, on response code 0, starts a
 * FileMonitorController built from the saved config. On Load, four handlers run in order: device
 * details are gathered through WMI and saved, the controls are filled from the saved config, a
 * silent start is attempted, and a background thread begins refreshing the upload status every 5
 * seconds. The start button's text ("Start Monitoring" or "Stop Monitoring") is the shared state
 * that decides toggling, field locking and close behaviour. A timer checks for updates daily at
 * 8:30 local time and relaunches the executable when one exists. A user close hides the window to
 * the tray, while shutdown and Application.Exit close it.
 */
using LeadsMonitor.Controller;
using LeadsMonitor.FileController;
using LeadsMonitor.Forms;
using LeadsMonitor.Util;
using LeadsMonitor.WebServiceClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace LeadsMonitor
{
    public class LeadsMonitorForm : Form
    {
        /// <summary>
        /// Created on the first validation and reused for later ones.
        /// </summary>
        private LeadsWSClient client;
        /// <summary>
        /// Null while monitoring is stopped; startService builds it and stopService drops it.
        /// </summary>
        private FileMonitorController monitor;

        /// <summary>
        /// Fires the daily update check; its interval is recomputed after each run so it keeps
        /// landing on 8:30.
        /// </summary>
        private System.Timers.Timer timer;

        private System.Windows.Forms.Label LblSecurityToken;
        private System.Windows.Forms.Label LblAgency;
        private System.Windows.Forms.Label LblDirectory;
        private System.Windows.Forms.Label LblFileUploaded;
        private System.Windows.Forms.Label LblUploadedDate;
        private System.Windows.Forms.Label LblStatus;
        private System.Windows.Forms.TextBox txtDirectory;
        private System.Windows.Forms.TextBox txtSecurityToken;
        private System.Windows.Forms.ComboBox cmbAgency;
        private System.Windows.Forms.Button btnChoose;
        private System.Windows.Forms.Button btnStart;
        private NotifyIcon notifyIcon;
        /// <summary>
        /// Reads and writes both the config file and the upload details file that the status thread
        /// polls.
        /// </summary>
        private TextFileController textFileController = new TextFileController();

        private UpdateController updateChecker = new UpdateController();

        /// <summary>
        /// Set in InitializeComponent; owns the NotifyIcon, so disposing it removes the tray icon.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Runs before Program.Main calls Application.Run, so no message loop exists yet when the
        /// update form is shown.
        /// </summary>
        public LeadsMonitorForm()
        {
            InitializeComponent();

            updateCheckerSchedule();

            string checkUpdate = updateChecker.checkUpdate();

            if (string.Equals(checkUpdate, ApplicationConstant.UPDATE_AVAILABLE) ||
                string.Equals(checkUpdate, ApplicationConstant.UPDATE_MANDOTORY))
            {
                // True only for a mandatory update; Application.Run blocks construction until that
                // form closes.
                UpdateCheckerForm updateCheckerForm = new UpdateCheckerForm(string.Equals(checkUpdate, ApplicationConstant.UPDATE_MANDOTORY));
                Application.Run(updateCheckerForm);
            }

            // Load handlers run in subscription order, so the controls hold saved values before
            // autoStart reads them.
            this.Load += new System.EventHandler(this.savePCConfig);
            this.Load += new System.EventHandler(this.setConfigValuesToUI);
            this.Load += new System.EventHandler(this.autoStart);
            this.Load += new System.EventHandler(this.reRender);

            // Here the button still holds "Start Monitoring" from InitializeComponent, so the
            // fields start enabled.
            if (!string.IsNullOrEmpty(btnStart.Text) && string.Equals(btnStart.Text, "Stop Monitoring"))
            {
                disableField();
            }
            else
            {
                enableField();
            }
        }

        private void updateCheckerSchedule()
        {
            try
            {
                timer = new System.Timers.Timer();

                //Calculate Time Interval
                timer.Interval = CalculateTimerInterval();                   
                //Subscribe to Timer.Elapsed event
                timer.Elapsed += autoUpdate;
                //Activate the Timer 
                timer.Start();
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while starting the update schedule job : " + e.ToString());
            }
        }

        /// <summary>
        /// Returns milliseconds until the next 8:30. At 07:00 that is 1.5 h = 5,400,000 ms. At
        /// 09:00 today's 8:30 has passed, so tomorrow's is used: 23.5 h = 84,600,000 ms. At exactly
        /// 8:30:00.000 the difference is 0, which also moves to tomorrow.
        /// </summary>
        private int CalculateTimerInterval()
        {
            try
            {
                // Calculate Time In Milliseconds at which Timer has to be fired(at 8:30AM Everday).
                DateTime now = DateTime.Now;
                DateTime planned = now.Date.AddHours(8).AddMinutes(30);
                TimeSpan ts = planned - now;
                if ((int)ts.TotalMilliseconds <= 0)
                {
                    // After the 8:30AM don't call the method instead call next day.
                    planned = now.Date.AddDays(1).AddHours(8).AddMinutes(30);
                    ts = planned - now;
                }

                return (int)ts.TotalMilliseconds;
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while calculating the time of update schedule : " + e.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Called by the timer on a thread-pool thread. Resetting Interval restarts the countdown,
        /// so the next run lands on the following 8:30.
        /// </summary>
        private void autoUpdate(object sender, EventArgs e)
        {
            try
            {
                updateCheck();
                timer.Interval = CalculateTimerInterval();
            }
            catch (Exception ex)
            {
                UtilityFunctions.Log("Error while calling the update schedule job : " + ex.ToString());
            }
        }

        private void updateCheck()
        {
            try
            {
                string checkUpdate = updateChecker.checkUpdate();

                if (string.Equals(checkUpdate, ApplicationConstant.UPDATE_AVAILABLE) ||
                    string.Equals(checkUpdate, ApplicationConstant.UPDATE_MANDOTORY))
                {
                    // Application.Exit raises FormClosing with ApplicationExitCall, which
                    // OnFormClosing lets through. The new process then repeats the constructor's
                    // update check and shows the update form.
                    Application.Exit();
                    Process.Start(Application.ExecutablePath);
                }
            }
            catch (Exception ex)
            {
                UtilityFunctions.Log("Error while checking the update from schedule job : " + ex.ToString());
            }
        }

        private void btnChoose_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "Select a directory";
            dialog.RootFolder = Environment.SpecialFolder.Desktop;

            DialogResult result = dialog.ShowDialog();
            // A cancelled dialog leaves the existing directory text unchanged.
            if (result == DialogResult.OK)
            {
                txtDirectory.Text = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// The button text is the only record of whether monitoring runs, so it picks stop or
        /// start.
        /// </summary>
        public void startStopToggle(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(btnStart.Text) && string.Equals(btnStart.Text, "Stop Monitoring"))
            {
                btnStop_Click();
            }
            else
            {
                btnStart_Click(true);
            }
        }

        private void btnStop_Click()
        {
            stopService();
            MessageBox.Show("Monitoring process is stopped", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }

        /// <summary>
        /// Needs all three inputs non-empty and an existing directory. The inputs are written to
        /// the config file before validation, so they stay saved even when validation fails.
        /// validation() reads them back from that file. A null response means the call threw, code
        /// 0 means valid, and any other code is a rejection. With showMessageBox false, every
        /// failure is silent.
        /// </summary>
        private void btnStart_Click(bool showMessageBox)
        {
            LeadsValidationResponse validationResponse;

            // cmbAgency uses DropDownList, so its Text is empty until an item is selected.
            if (!string.IsNullOrEmpty(txtSecurityToken.Text) && !string.IsNullOrEmpty(cmbAgency.Text) && !string.IsNullOrEmpty(txtDirectory.Text))
            {
                bool directoryIsValid = Directory.Exists(txtDirectory.Text);
                if (directoryIsValid)
                {
                    textFileController.writeTextFile(txtSecurityToken.Text, cmbAgency.Text, txtDirectory.Text);
                    validationResponse = validation();

                    if (validationResponse == null)
                    {
                        if (showMessageBox)
                            MessageBox.Show("Error while fetching security key validation. Please check internet connection and firewall settings.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (validationResponse.getCode() == 0)
                    {
                        UtilityFunctions.Log("Validated the security token.");
                        startService(showMessageBox);
                    } else
                    {
                        UtilityFunctions.Log("Security validation failed");
                        if (showMessageBox)
                            MessageBox.Show("Security validation failed :" + validationResponse.getMessage(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    if (showMessageBox)
                        MessageBox.Show("The selected LEADS data file directory does not exist.  Change the directory to the path where your LEADS response files write to.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            } else
            {
                if (showMessageBox)
                    MessageBox.Show("Please fill the input fields.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // startService changes the text only on success, so a failed start leaves the fields
            // enabled here.
            if (!string.IsNullOrEmpty(btnStart.Text) && string.Equals(btnStart.Text, "Stop Monitoring"))
            {
                disableField();
            }
            else
            {
                enableField();
            }
        }

        /// <summary>
        /// Runs last but one on Load, after setConfigValuesToUI, so it starts with the saved
        /// values. It does nothing if any saved value is missing or invalid.
        /// </summary>
        public void autoStart(object sender, EventArgs e)
        {
            btnStart_Click(false);
        }

        private void startService(bool showMessageBox)
        {
            try
            {
                // A monitor is built on the first start and on each start after a stop, from the
                // saved config file and not from the controls.
                if (monitor == null)
                {
                    monitor = new FileMonitorController(
                    textFileController.readFieldsTextFile(ApplicationConstant.folderPath, ApplicationConstant.configFolderPath, false),
                    textFileController.readFieldsTextFile(ApplicationConstant.securityToken, ApplicationConstant.configFolderPath, false),
                    textFileController.readFieldsTextFile(ApplicationConstant.agency, ApplicationConstant.configFolderPath, false)
                    );
                }
                monitor.setRunning();
                monitor.Start();

                UtilityFunctions.Log("Monitoring process is Starting");

                // Locked before the button text changes. If anything above throws, the catch
                // leaves the text as "Start Monitoring" and btnStart_Click re-enables the fields.
                disableField();

                // Invoke runs the update on the UI thread and waits for it.
                Invoke(new MethodInvoker(() => {
                    btnStart.Text = "Stop Monitoring";
                }));
                if (showMessageBox)
                    MessageBox.Show("Monitoring process started successfully.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while starting the monitoring process : " + e.Message);
                if (showMessageBox)
                    MessageBox.Show("Error while starting the monitoring process: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void stopService()
        {
            try
            {
                // With no monitor held, one is built from the saved config so setStopping can
                // still be called on it.
                if (monitor == null)
                {
                    monitor = new FileMonitorController(
                    textFileController.readFieldsTextFile(ApplicationConstant.folderPath, ApplicationConstant.configFolderPath, false),
                    textFileController.readFieldsTextFile(ApplicationConstant.securityToken, ApplicationConstant.configFolderPath, false),
                    textFileController.readFieldsTextFile(ApplicationConstant.agency, ApplicationConstant.configFolderPath, false)
                    );
                }
                monitor.setStopping();
                // The next start builds a new monitor from the settings saved then.
                monitor = null;

                enableField();

                Invoke(new MethodInvoker(() => {
                    btnStart.Text = "Start Monitoring";
                }));

                UtilityFunctions.Log("Monitoring process is Stopped");
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while stop the monitoring process : " + e.ToString());
                // Unlike startService, this error box always shows, since stopping is only reached
                // from a click.
                MessageBox.Show("Error while stopping the monitoring process: " + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void disableField()
        {
            txtSecurityToken.Enabled = false;
            txtDirectory.Enabled = false;
            cmbAgency.Enabled = false;
            btnChoose.Enabled = false;
        }
        private void enableField()
        {
            txtSecurityToken.Enabled = true;
            txtDirectory.Enabled = true;
            cmbAgency.Enabled = true;
            btnChoose.Enabled = true;
        }

        /// <summary>
        /// Only the send is guarded. Any exception from it becomes null, which btnStart_Click
        /// reports as a connection or firewall problem.
        /// </summary>
        private LeadsValidationResponse validation()
        {
            if (client == null)
            {
                client = new LeadsWSClient();
            }

            LeadsValidationRequest leadsValidationRequest = new LeadsValidationRequest();
            // The config stores the agency's display name, and getAgencyORI turns it into the
            // value sent.
            leadsValidationRequest.setAgencyORI(UtilityFunctions.getAgencyORI(textFileController.readFieldsTextFile(ApplicationConstant.agency, ApplicationConstant.configFolderPath, false)));

            leadsValidationRequest.setSecurityToken(textFileController.readFieldsTextFile(ApplicationConstant.securityToken, ApplicationConstant.configFolderPath, false));

            try
            {
                return client.sendValidation(leadsValidationRequest);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Every 5 seconds the thread rereads the upload status and date from the upload details
        /// file. It colours UPLOADED green, ERRORED red and anything else black. As a background
        /// thread it does not keep the process alive. A failed Invoke, such as after the form is
        /// disposed, is logged and the loop goes on.
        /// </summary>
        public void reRender(object sender, EventArgs e)
        {
            Thread statusThread = new Thread(new ThreadStart(delegate
            {
                while (true)
                {
                    Thread.Sleep(5000);

                    TextFileController textFileController = new TextFileController();

                    string status = textFileController.readFieldsTextFile(ApplicationConstant.uploadedStatus, ApplicationConstant.fileUploadedDetails, false);
                    string date = textFileController.readFieldsTextFile(ApplicationConstant.uploadedDate, ApplicationConstant.fileUploadedDetails, false);

                    Color color = Color.Black;
                    if (status == "UPLOADED")
                    {
                        color = Color.Green;
                    }
                    else if (status == "ERRORED")
                    {
                        color = Color.Red;
                    }

                    try
                    {
                        this.Invoke(new MethodInvoker(() => {
                            LblStatus.Text = status;
                            LblStatus.ForeColor = color;
                            LblUploadedDate.Text = date;
                        }));
                    }
                    catch (Exception ex)
                    {
                        UtilityFunctions.Log("Error while update the upload file details : " + ex.ToString());
                    }
                }                
            }));

            statusThread.IsBackground = true;
            statusThread.Start();
        }

        /// <summary>
        /// Runs on Load and fills the controls from saved config and the upload details file. An
        /// agency that is null or not in the list gives index -1, so the combo stays unselected.
        /// Its Text is then empty, and the start check fails until the user picks an agency.
        /// </summary>
        public void setConfigValuesToUI(object sender, EventArgs e)
        {
            if (textFileController == null)
            {
                textFileController = new TextFileController();
            }

            string directory = textFileController.readFieldsTextFile(ApplicationConstant.folderPath, ApplicationConstant.configFolderPath, true);
            string securityToken = textFileController.readFieldsTextFile(ApplicationConstant.securityToken, ApplicationConstant.configFolderPath, false);
            string agency = textFileController.readFieldsTextFile(ApplicationConstant.agency, ApplicationConstant.configFolderPath, false);

            var status = textFileController.readFieldsTextFile(ApplicationConstant.uploadedStatus, ApplicationConstant.fileUploadedDetails, false);
            var date = textFileController.readFieldsTextFile(ApplicationConstant.uploadedDate, ApplicationConstant.fileUploadedDetails, false);

            int selectedIndex = agency == null ? -1 : cmbAgency.Items.IndexOf(agency);

            Color color = Color.Black;
            if (status == "UPLOADED")
            {
                color = Color.Green;
            }
            else if (status == "ERRORED")
            {
                color = Color.Red;
            }

            try
            {
                this.Invoke(new MethodInvoker(() => {
                    LblStatus.Text = status;
                    LblStatus.ForeColor = color;

                    LblUploadedDate.Text = date;

                    txtDirectory.Text = directory;
                    txtSecurityToken.Text = securityToken;
                    if (selectedIndex != -1)
                    {
                        cmbAgency.SelectedIndex = selectedIndex;
                    }
                }));
            }
            catch (Exception ex)
            {
                UtilityFunctions.Log("Error while update the UI values : " + ex.ToString());
            }
        }

        /// <summary>
        /// Each WMI loop keeps the values of the last instance it returns. On a machine with two
        /// processors, for example, cpu holds the second one's name. A null property throws on
        /// ToString, so nothing is written and only the message is logged.
        /// </summary>
        private void savePCConfig(object sender, EventArgs e)
        {
            try
            {
                if (textFileController == null)
                {
                    textFileController = new TextFileController();
                }

                string hostname = Environment.MachineName;
                string architecture = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";
                string osVersion = string.Empty;
                string osBuildVersion = string.Empty;
                string buildNumber = string.Empty;
                string serialNumber = string.Empty;
                string osInstallDate = string.Empty;
                string uuid = string.Empty;
                string cpu = string.Empty;

                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                foreach (ManagementObject os in searcher.Get())
                {
                    osVersion = os["Caption"].ToString();
                    osBuildVersion = os["Version"].ToString();
                    buildNumber = os["BuildNumber"].ToString();
                    serialNumber = os["SerialNumber"].ToString();
                    osInstallDate = ManagementDateTimeConverter.ToDateTime(os["InstallDate"].ToString()).ToString();
                }

                searcher = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystemProduct");
                foreach (ManagementObject computer in searcher.Get())
                {
                    uuid = computer["UUID"].ToString();
                }

                searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                foreach (ManagementObject processor in searcher.Get())
                {
                    cpu = processor["Name"].ToString();
                }

                searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory");
                ulong totalMemory = 0;
                foreach (ManagementObject ram in searcher.Get())
                {
                    totalMemory += Convert.ToUInt64(ram["Capacity"]);
                }

                // Integer division truncates, so 8,589,934,592 bytes gives 8, and 12.5 GiB would
                // give 12.
                var totalMemoryInGB = totalMemory / (1024 * 1024 * 1024); // Convert bytes to GB

                textFileController.writePCConfiguration(new DeviceConfiguration(hostname, architecture, osVersion, osBuildVersion, buildNumber, serialNumber, osInstallDate, uuid, cpu));
            }
            catch (Exception ex)
            {
                UtilityFunctions.Log("Error while getting the device information : " + ex.Message);
                Console.WriteLine("Error while getting the device information : " + ex.Message);
            }
        }

        /// <summary>
        /// components also holds notifyIcon, so the tray icon is disposed with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The agency combo lists only display names, sorted by value, so the saved config holds
        /// that name. The form and tray icons load icon.ico from the application directory, and a
        /// missing file throws during construction. The tray icon stays hidden until the form is
        /// minimized or closed to the tray. Double-clicking it and its Open menu item both restore
        /// the window.
        /// </summary>
        private void InitializeComponent()
        {
            this.LblSecurityToken = new System.Windows.Forms.Label();
            this.LblAgency = new System.Windows.Forms.Label();
            this.LblDirectory = new System.Windows.Forms.Label();
            this.LblUploadedDate = new System.Windows.Forms.Label();
            this.LblStatus = new System.Windows.Forms.Label();
            this.txtDirectory = new System.Windows.Forms.TextBox();
            this.txtSecurityToken = new System.Windows.Forms.TextBox();
            this.cmbAgency = new System.Windows.Forms.ComboBox();
            this.btnChoose = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.LblFileUploaded = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // 
            // LblSecurityToken
            // 
            this.LblSecurityToken.AutoSize = true;
            this.LblSecurityToken.Location = new System.Drawing.Point(90, 38);
            this.LblSecurityToken.Name = "LblSecurityToken";
            this.LblSecurityToken.Size = new System.Drawing.Size(79, 13);
            this.LblSecurityToken.TabIndex = 0;
            this.LblSecurityToken.Text = "Key";
            // 
            // LblAgency
            // 
            this.LblAgency.AutoSize = true;
            this.LblAgency.Location = new System.Drawing.Point(70, 77);
            this.LblAgency.Name = "LblAgency";
            this.LblAgency.Size = new System.Drawing.Size(43, 13);
            this.LblAgency.TabIndex = 1;
            this.LblAgency.Text = "Agency";
            // 
            // LblDirectory
            // 
            this.LblDirectory.AutoSize = true;
            this.LblDirectory.Location = new System.Drawing.Point(64, 117);
            this.LblDirectory.Name = "LblDirectory";
            this.LblDirectory.Size = new System.Drawing.Size(49, 13);
            this.LblDirectory.TabIndex = 2;
            this.LblDirectory.Text = "Directory";
            // 
            // txtDirectory
            // 
            this.txtDirectory.Location = new System.Drawing.Point(128, 117);
            this.txtDirectory.Name = "txtDirectory";
            this.txtDirectory.Size = new System.Drawing.Size(281, 20);
            this.txtSecurityToken.MaxLength = 256;
            this.txtDirectory.TabIndex = 3;

            // 
            // txtSecurityToken
            // 
            this.txtSecurityToken.Location = new System.Drawing.Point(128, 38);
            this.txtSecurityToken.Name = "txtSecurityToken";
            this.txtSecurityToken.MaxLength = 50;
            this.txtSecurityToken.Size = new System.Drawing.Size(350, 20);
            this.txtSecurityToken.TabIndex = 4;
            // 
            // cmbAgency
            // 
            this.cmbAgency.FormattingEnabled = true;
            this.cmbAgency.Location = new System.Drawing.Point(128, 77);
            this.cmbAgency.Name = "cmbAgency";
            this.cmbAgency.Size = new System.Drawing.Size(350, 21);
            this.cmbAgency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAgency.TabIndex = 5;
            List<KeyValuePair> agencyList = ApplicationConstant.agencyList.OrderBy(agency => agency.getValue()).ToList();

            foreach (KeyValuePair agency in agencyList)
            {
                cmbAgency.Items.Add(agency.getValue());
            }
            // 
            // btnChoose
            // 
            this.btnChoose.Location = new System.Drawing.Point(422, 117);
            this.btnChoose.Name = "btnChoose";
            this.btnChoose.Size = new System.Drawing.Size(64, 22);
            this.btnChoose.TabIndex = 7;
            this.btnChoose.Text = "Choose";
            this.btnChoose.UseVisualStyleBackColor = true;
            this.btnChoose.Click += btnChoose_Click;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(400, 180);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(100, 22);
            this.btnStart.TabIndex = 8;
            this.btnStart.Text = "Start Monitoring";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += startStopToggle;
            // 
            // LblFileUploaded
            // 
            this.LblFileUploaded.AutoSize = true;
            this.LblFileUploaded.Location = new System.Drawing.Point(34, 168);
            this.LblFileUploaded.Name = "LblFileUploaded";
            this.LblFileUploaded.Size = new System.Drawing.Size(49, 13);
            this.LblFileUploaded.TabIndex = 9;
            this.LblFileUploaded.Text = "Last File Uploaded Date";
            // 
            // LblUploadedDate
            // 
            this.LblUploadedDate.AutoSize = true;
            this.LblUploadedDate.Location = new System.Drawing.Point(170, 168);
            this.LblUploadedDate.Name = "LblUploadedDate";
            this.LblUploadedDate.Size = new System.Drawing.Size(100, 13);
            this.LblUploadedDate.TabIndex = 10;
            // 
            // LblStatus
            // 
            this.LblStatus.AutoSize = true;
            this.LblStatus.Location = new System.Drawing.Point(310, 166);
            this.LblStatus.Name = "LblStatus";
            this.LblStatus.Size = new System.Drawing.Size(80, 13);
            this.LblStatus.TabIndex = 11;
            this.LblStatus.Font = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Point, 0);
            // 
            // LeadsMonitorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 230);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnChoose);
            this.Controls.Add(this.cmbAgency);
            this.Controls.Add(this.txtSecurityToken);
            this.Controls.Add(this.txtDirectory);
            this.Controls.Add(this.LblDirectory);
            this.Controls.Add(this.LblAgency);
            this.Controls.Add(this.LblSecurityToken);
            this.Controls.Add(this.LblFileUploaded);
            this.Controls.Add(this.LblUploadedDate);
            this.Controls.Add(this.LblStatus);
            this.Name = "LeadsMonitorForm";
            this.Text = "Leads File Monitor " + Application.ProductVersion + " " + ApplicationConstant.versionMod;
            this.Icon = new Icon(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "icon.ico"));
            this.ResumeLayout(false);
            this.PerformLayout();


            /* notify icon, system tray configurations */
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeadsMonitorForm));
            notifyIcon = new NotifyIcon(this.components);
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            notifyIcon.Icon = new Icon(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "icon.ico"));
            notifyIcon.Text = "Leads File Monitor";
            notifyIcon.Visible = false;
            notifyIcon.DoubleClick += new EventHandler(this.NotifyIcon_DoubleClick);

            // context menu
            var contextMenu = new ContextMenuStrip();
            var itemOpen = new ToolStripMenuItem("Open");
            itemOpen.Click += new EventHandler(this.NotifyIcon_DoubleClick);
            contextMenu.Items.Add(itemOpen);
            notifyIcon.ContextMenuStrip = contextMenu;
            this.ResumeLayout(false);

            // tray icon, system tray end
        }

        /// <summary>
        /// Also handles the tray menu's Open item.
        /// </summary>
        private void NotifyIcon_DoubleClick(object Sender, EventArgs e)
        {
            // Show the form when the user double clicks on the notify icon.
            // Set the WindowState to normal if the form is minimized.
            this.Show();
            this.WindowState = FormWindowState.Normal;

            // Hide the "notification area" icon after the user double clicks on it.
            // After this action, the icon will appear in the Task Bar again.
            this.notifyIcon.Visible = false;
        }

        /// <summary>
        /// Also catches the minimize set by OnFormClosing, so closing to the tray hides the window
        /// from the taskbar too.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // Determine if the form is in the minimized state from resize or maximize/ restore button click.
            if (WindowState == FormWindowState.Minimized)
            {
                // The form is minimized.  Minimize the form to the taskbar
                this.Hide();

                // Make the notify icon visible on the "notification area" of the Task Bar.  For handling the icon selection even, use the NotifyIcon.Click event.
                this.notifyIcon.Visible = true;
            }

            // If the form is not set to minimized, then let the base form handle it.
            base.OnResize(e);
        }

        /// <summary>
        /// A user close never exits the program. It either minimizes to the tray or is cancelled.
        /// Only shutdown and Application.Exit, as used by updateCheck and Exit_Click, let the form
        /// close.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            /* for system or app close, allow base core to close form  */
            if (e.CloseReason == CloseReason.WindowsShutDown || e.CloseReason == CloseReason.ApplicationExitCall)
            {
                base.OnFormClosing(e);
            }

            /* else user trigger close event while monitoring is not started, confirm before minimizing to system tray */
            else if (!string.IsNullOrEmpty(btnStart.Text) && string.Equals(btnStart.Text, "Start Monitoring"))
            {      

                // Shown only when monitoring is stopped, so the warning appears before the window
                // goes to the tray idle.
                DialogResult result = MessageBox.Show("The monitoring process is not started. Do you want to continue? ", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.OK)
                {
                    this.WindowState = FormWindowState.Minimized;

                    // The notification area icon remains visible when the form is minimized.  This is by design.
                    notifyIcon.Visible = true;

                    // cancel close event signal once minimize form to system tray
                    e.Cancel = true;

                    // continue to execute application close services
                    base.OnFormClosing(e);
                } else
                {
                    // Cancel leaves the window open and in place.
                    e.Cancel = true;
                }
            }

            /* minimize application on user demand, do not close the app closure of app keep monitoring the files. */
            else
            {
                this.WindowState = FormWindowState.Minimized;

                // The notification area icon remains visible when the form is minimized.  This is by design.
                notifyIcon.Visible = true;

                // cancel close event signal once minimize form to system tray
                e.Cancel = true;

                // continue to execute application close services
                base.OnFormClosing(e);
            }
        }

        /// <summary>
        /// Application.Exit produces CloseReason.ApplicationExitCall, which OnFormClosing lets
        /// close.
        /// </summary>
        private void Exit_Click(Object sender, EventArgs e)
        {
            // close the application
            Application.Exit();
        }
    }
}
