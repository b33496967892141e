/*
 * Exercises FileMonitorController on real temporary folders: how a file's type follows the agency
 * and the file's text, how a copy in the uploadedFiles store stops a resend, how a refused upload
 * is marked ERRORED and retried, and how a quick stop-then-start leaves a single scanning thread.
 * The tests share saved state under TestSupport.ConfigFolder and the static
 * ApplicationConstant.webServiceURL. Most of them begin with ClearSavedState, and each one that
 * starts a monitor calls setRunning, then Start, and ends with setStopping.
 */
using LeadsMonitor.Controller;
using LeadsMonitor.FileController;
using LeadsMonitor.Util;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace LeadsMonitor.Tests
{
    public class FileMonitorControllerTests
    {
        /// <summary>
        /// Used only to poll the saved upload status in fileUploadedDetails while a monitor runs on
        /// its own thread.
        /// </summary>
        private readonly TextFileController textFileController = new TextFileController();

        [Fact]
        public void FileTypeFollowsTheAgencyPrefixesThenTheTags()
        {
            string folder = TestSupport.NewFolder();
            string both = Path.Combine(folder, "NAM-VEH.txt");
            File.WriteAllText(both, "VEHICLE RESPONSE then DRIVER RESPONSE");
            string vehicle = Path.Combine(folder, "VEH1.txt");
            File.WriteAllText(vehicle, "DRIVER RESPONSE");
            string plainVehicle = Path.Combine(folder, "NAM2.txt");
            File.WriteAllText(plainVehicle, "VEHICLE RESPONSE");
            string other = Path.Combine(folder, "x.txt");
            File.WriteAllText(other, "NOTHING");

            // For EVNOREN the name wins over the text. NAM-VEH.txt gives the driver NAP tag even
            // though its text names a vehicle response first, VEH1.txt gives the vehicle NAP tag
            // though its text names only a driver response, and x.txt falls through to OTHER.
            FileMonitorController evnoren = new FileMonitorController(folder, "KEY", "EVNOREN");
            Assert.Equal(ApplicationConstant.DRIVER_RESPONSE_NAP_TAG, evnoren.getFileType(both));
            Assert.Equal(ApplicationConstant.VEHICLE_RESPONSE_NAP_TAG, evnoren.getFileType(vehicle));
            Assert.Equal(ApplicationConstant.OTHER_RESPONSE_TAG, evnoren.getFileType(other));

            // For NAPERVILLE the text decides. Any DRIVER RESPONSE wins, whatever its position or
            // the name, and only text without it but with VEHICLE RESPONSE gives the vehicle tag.
            FileMonitorController naperville = new FileMonitorController(folder, "KEY", "NAPERVILLE");
            Assert.Equal(ApplicationConstant.DRIVER_RESPONSE_TAG, naperville.getFileType(both));
            Assert.Equal(ApplicationConstant.DRIVER_RESPONSE_TAG, naperville.getFileType(vehicle));
            Assert.Equal(ApplicationConstant.VEHICLE_RESPONSE_TAG, naperville.getFileType(plainVehicle));
            Assert.Equal(ApplicationConstant.OTHER_RESPONSE_TAG, naperville.getFileType(other));
            // A path that does not exist gives null, not the OTHER tag.
            Assert.Null(naperville.getFileType(Path.Combine(folder, "missing.txt")));
        }

        [Fact]
        public void AFileAlreadyInTheStoreIsNotSentAgain()
        {
            TestSupport.ClearSavedState();
            string folder = TestSupport.NewFolder();
            File.WriteAllText(Path.Combine(folder, "sent.txt"), "DRIVER RESPONSE");
            File.WriteAllText(Path.Combine(folder, "new.txt"), "DRIVER RESPONSE");
            Directory.CreateDirectory(Path.Combine(TestSupport.ConfigFolder, "uploadedFiles"));
            // A same-named copy in the store is what marks sent.txt as already uploaded, so only
            // new.txt should go out.
            File.Copy(Path.Combine(folder, "sent.txt"), Path.Combine(TestSupport.ConfigFolder, "uploadedFiles", "sent.txt"));

            using (WebService service = new WebService(TestSupport.Naperville + " GOOD-KEY"))
            {
                FileMonitorController monitor = new FileMonitorController(folder, "GOOD-KEY", "NAPERVILLE");
                monitor.setRunning();
                monitor.Start();
                try
                {
                    Assert.True(TestSupport.WaitUntil(() => service.Received(TestSupport.Naperville, "new.txt") != null, 15));
                    Assert.True(TestSupport.WaitUntil(() => File.Exists(Path.Combine(TestSupport.ConfigFolder, "uploadedFiles", "new.txt")), 5));
                    // This wait runs its full four seconds, giving later scans the time to resend
                    // sent.txt if the store were ignored.
                    Assert.False(TestSupport.WaitUntil(() => service.Received(TestSupport.Naperville, "sent.txt") != null, 4));
                }
                finally
                {
                    // In finally, so the scan thread ends even when an assertion fails.
                    monitor.setStopping();
                }
            }
        }

        [Fact]
        public void ARejectedUploadIsErroredAndSentAgainOnTheNextScan()
        {
            TestSupport.ClearSavedState();
            string folder = TestSupport.NewFolder();
            File.WriteAllText(Path.Combine(folder, "driver.txt"), "DRIVER RESPONSE");

            // The service knows the Naperville agency only with OTHER-KEY, so every upload made
            // with GOOD-KEY is refused.
            using (WebService service = new WebService(TestSupport.Naperville + " OTHER-KEY"))
            {
                FileMonitorController monitor = new FileMonitorController(folder, "GOOD-KEY", "NAPERVILLE");
                monitor.setRunning();
                monitor.Start();
                try
                {
                    Assert.True(TestSupport.WaitUntil(() => textFileController.readFieldsTextFile(ApplicationConstant.uploadedStatus, ApplicationConstant.fileUploadedDetails, false) == "ERRORED", 15));
                    // With no copy in the store, the file stays a candidate for the next scan.
                    Assert.False(File.Exists(Path.Combine(TestSupport.ConfigFolder, "uploadedFiles", "driver.txt")));

                    // The service program rereads its keys file on every call, so adding the key
                    // makes the next scan succeed without restarting anything.
                    File.AppendAllText(service.KeysFile, "\n" + TestSupport.Naperville + " GOOD-KEY\n");
                    Assert.True(TestSupport.WaitUntil(() => service.Received(TestSupport.Naperville, "driver.txt") != null, 15));
                    Assert.True(TestSupport.WaitUntil(() => textFileController.readFieldsTextFile(ApplicationConstant.uploadedStatus, ApplicationConstant.fileUploadedDetails, false) == "UPLOADED", 5));
                }
                finally
                {
                    monitor.setStopping();
                }
            }
        }

        [Fact]
        public void AStartSoonAfterAStopLeavesOneThreadScanning()
        {
            TestSupport.ClearSavedState();
            string folder = TestSupport.NewFolder();
            File.WriteAllText(Path.Combine(folder, "driver.txt"), "DRIVER RESPONSE");
            // Nothing listens there, so each scan logs one failed upload.
            ApplicationConstant.webServiceURL = "http://127.0.0.1:1/eCitationAppAPI/";
            // Assigning the static URL keeps it changed for the rest of the test process.
            FileMonitorController monitor = new FileMonitorController(folder, "GOOD-KEY", "NAPERVILLE");
            monitor.setRunning();
            monitor.Start();
            // Gives the first thread time to start scanning before the restart.
            Thread.Sleep(1500);
            string restart = "restarted " + Guid.NewGuid();
            // A unique mark in the event log separates entries written before the restart from
            // those written after it.
            UtilityFunctions.Log(restart);
            // Stop is followed at once by setRunning and Start; the first thread must not go on
            // scanning beside the new one.
            monitor.setStopping();
            monitor.setRunning();
            monitor.Start();
            // One thread fits between two and four failed scans into these ten seconds; the upper
            // bound is what catches a leftover second thread doubling the count.
            Thread.Sleep(10000);
            monitor.setStopping();
            string log = TestSupport.ReadEventLog();
            // Newest first: what stands before the mark was logged after the restart.
            Assert.InRange(Regex.Matches(log.Substring(0, log.IndexOf(restart)), "Error while uploading the files").Count, 2, 4);
        }
    }
}
