/*
 * Drives LeadsMonitorForm directly: its state on first run and with saved settings, the machine
 * details written on Load, auto-start with a good or a wrong saved key, and closing to the tray.
 * Controls are found by their Name, and private members (monitor, notifyIcon, stopService) are
 * reached by reflection, so renaming them breaks these tests. Every test that may start monitoring
 * stops the monitor in finally.
 */
using LeadsMonitor.Controller;
using LeadsMonitor.FileController;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LeadsMonitor.Tests
{
    public class WindowTests
    {
        private readonly TextFileController textFileController = new TextFileController();

        /// <summary>
        /// Searches only the form's direct controls. A missing name gives null, and a control of
        /// another type makes the cast throw.
        /// </summary>
        private static T control<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls[name];
        }

        /// <summary>
        /// Stops the window's folder monitor, so that it does not go on scanning after the test.
        /// </summary>
        private static void stopMonitor(LeadsMonitorForm form)
        {
            // If the field is renamed, GetField returns null and GetValue throws.
            FileMonitorController monitor = (FileMonitorController)typeof(LeadsMonitorForm).GetField("monitor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // The field is null when monitoring never started.
            if (monitor != null)
            {
                monitor.setStopping();
            }
        }

        [Fact]
        public void OpensOnFirstRunAndWithSavedSettings()
        {
            TestSupport.ClearSavedState();
            using (LeadsMonitorForm form = new LeadsMonitorForm())
            {
                // Show raises Load, which reads the saved settings and may auto-start.
                form.Show();
                ComboBox agency = control<ComboBox>(form, "cmbAgency");
                Assert.Equal("Leads File Monitor " + TestSupport.ProgramVersion + " (PRODUCTION Version)", form.Text);
                Assert.Equal(-1, agency.SelectedIndex);
                Assert.Equal("", control<TextBox>(form, "txtSecurityToken").Text);
                Assert.Equal("Start Monitoring", control<Button>(form, "btnStart").Text);
                string[] names = agency.Items.Cast<string>().ToArray();
                Assert.Equal(ApplicationConstant.agencyList.Length, names.Length);
                // Each adjacent pair must compare below zero, so the list is strictly ascending
                // with no duplicates.
                Assert.All(names.Zip(names.Skip(1), (first, second) => string.CompareOrdinal(first, second)), order => Assert.True(order < 0));
            }

            string missingFolder = Path.Combine(TestSupport.NewFolder(), "missing");
            // The saved folder does not exist; the form still shows the saved values but does not
            // start.
            textFileController.writeTextFile("SAVED-KEY", "LISLE", missingFolder);
            using (LeadsMonitorForm form = new LeadsMonitorForm())
            {
                form.Show();
                Assert.Equal("SAVED-KEY", control<TextBox>(form, "txtSecurityToken").Text);
                Assert.Equal("LISLE", control<ComboBox>(form, "cmbAgency").Text);
                Assert.Equal(missingFolder, control<TextBox>(form, "txtDirectory").Text);
                Assert.Equal("Start Monitoring", control<Button>(form, "btnStart").Text);
            }
        }

        [Fact]
        public void LoadWritesThisMachinesDetails()
        {
            TestSupport.ClearSavedState();
            using (LeadsMonitorForm form = new LeadsMonitorForm())
            {
                form.Show();
            }
            // Substring(12) drops the twelve characters PRETTY_NAME=, and Trim removes the quotes,
            // so this test needs a Linux os-release file.
            string osCaption = File.ReadAllLines("/etc/os-release").First(line => line.StartsWith("PRETTY_NAME=")).Substring(12).Trim('"');
            Assert.Equal(Environment.MachineName, textFileController.readFieldsTextFile(ApplicationConstant.deviceName, ApplicationConstant.pcConfiguration, false));
            Assert.Equal(osCaption, textFileController.readFieldsTextFile(ApplicationConstant.osName, ApplicationConstant.pcConfiguration, false));
            Assert.NotEqual("", textFileController.readFieldsTextFile(ApplicationConstant.processorName, ApplicationConstant.pcConfiguration, false));
            DateTime installDate;
            Assert.True(DateTime.TryParse(textFileController.readFieldsTextFile(ApplicationConstant.osInstallDate, ApplicationConstant.pcConfiguration, false), out installDate));
            // The install date must parse and lie in the past.
            Assert.True(installDate < DateTime.Now);
            Assert.DoesNotContain("Error while getting the device information", TestSupport.ReadEventLog());
        }

        [Fact]
        public void AutoStartWithAGoodKeyUploadsEachNewFileAndHidesToTheTrayOnClose()
        {
            TestSupport.ClearSavedState();
            string folder = TestSupport.NewFolder();
            // The three files cover the driver tag on a later line, the vehicle tag, and no tag at
            // all.
            File.WriteAllText(Path.Combine(folder, "driver.txt"), "HEADER\nDRIVER RESPONSE\nNAME SMITH");
            File.WriteAllText(Path.Combine(folder, "vehicle.txt"), "VEHICLE RESPONSE\nPLATE ABC123");
            File.WriteAllText(Path.Combine(folder, "other.txt"), "NO RECORD");
            textFileController.writeTextFile("GOOD-KEY", "NAPERVILLE", folder);

            using (WebService service = new WebService(TestSupport.Naperville + " GOOD-KEY"))
            using (LeadsMonitorForm form = new LeadsMonitorForm())
            {
                form.Show();
                try
                {
                    // Auto-start with the saved good key shows the button as Stop and locks the
                    // token box.
                    Assert.Equal("Stop Monitoring", control<Button>(form, "btnStart").Text);
                    Assert.False(control<TextBox>(form, "txtSecurityToken").Enabled);

                    // The service writes .info after the file itself, so once all three .info
                    // files exist the uploads are complete.
                    Assert.True(TestSupport.WaitUntil(() => service.Received(TestSupport.Naperville, "other.txt.info") != null && service.Received(TestSupport.Naperville, "driver.txt.info") != null && service.Received(TestSupport.Naperville, "vehicle.txt.info") != null, 20));
                    Assert.Contains("fileType :DRIVER RESPONSE\n", service.Received(TestSupport.Naperville, "driver.txt.info"));
                    Assert.Contains("fileType :VEHICLE RESPONSE\n", service.Received(TestSupport.Naperville, "vehicle.txt.info"));
                    Assert.Contains("fileType :OTHER\n", service.Received(TestSupport.Naperville, "other.txt.info"));
                    Assert.Equal("NO RECORD", service.Received(TestSupport.Naperville, "other.txt"));
                    string deviceName = textFileController.readFieldsTextFile(ApplicationConstant.deviceName, ApplicationConstant.pcConfiguration, false);
                    // additionalInfo arrives as unformatted JSON carrying the same device name
                    // that Load saved.
                    Assert.Contains("\"deviceName\":\"" + deviceName + "\"", service.Received(TestSupport.Naperville, "driver.txt.info"));
                    Assert.True(TestSupport.WaitUntil(() => textFileController.readFieldsTextFile(ApplicationConstant.uploadedStatus, ApplicationConstant.fileUploadedDetails, false) == "UPLOADED", 5));

                    Label status = control<Label>(form, "LblStatus");
                    Assert.True(TestSupport.WaitUntil(() => status.Text == "UPLOADED" && status.ForeColor == Color.Green, 10));

                    // Hiding the minimized window needs a window manager; the close is cancelled
                    // and the tray icon shown whatever the desktop.
                    form.Close();
                    // The close is cancelled, so the form is not disposed.
                    Assert.False(form.IsDisposed);
                    Assert.True(((NotifyIcon)typeof(LeadsMonitorForm).GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Visible);

                    // Stopped, given another folder and started again, it monitors that folder.
                    string newFolder = TestSupport.NewFolder();
                    // stopService is private and is invoked by reflection; autoStart is then
                    // called with a null sender to start again on the new folder.
                    typeof(LeadsMonitorForm).GetMethod("stopService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                    control<TextBox>(form, "txtDirectory").Text = newFolder;
                    form.autoStart(null, EventArgs.Empty);
                    File.WriteAllText(Path.Combine(newFolder, "later.txt"), "DRIVER RESPONSE");
                    Assert.True(TestSupport.WaitUntil(() => service.Received(TestSupport.Naperville, "later.txt") != null, 15));
                }
                finally
                {
                    stopMonitor(form);
                }
            }
        }

        [Fact]
        public void AutoStartWithAWrongKeyStartsNothing()
        {
            TestSupport.ClearSavedState();
            string folder = TestSupport.NewFolder();
            File.WriteAllText(Path.Combine(folder, "driver.txt"), "DRIVER RESPONSE");
            textFileController.writeTextFile("WRONG-KEY", "NAPERVILLE", folder);

            using (WebService service = new WebService(TestSupport.Naperville + " GOOD-KEY"))
            using (LeadsMonitorForm form = new LeadsMonitorForm())
            {
                form.Show();
                try
                {
                    // Validation with the wrong key fails, so the button and token box stay as on
                    // first run and no upload arrives within five seconds.
                    Assert.Equal("Start Monitoring", control<Button>(form, "btnStart").Text);
                    Assert.True(control<TextBox>(form, "txtSecurityToken").Enabled);
                    Assert.False(TestSupport.WaitUntil(() => service.Received(TestSupport.Naperville, "driver.txt") != null, 5));
                }
                finally
                {
                    stopMonitor(form);
                }
            }
        }
    }
}
