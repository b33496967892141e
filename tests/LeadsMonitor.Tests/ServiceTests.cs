/*
 * Tests the background upload service that runs from saved settings (key, agency and a path
 * written by writeTextFile). Covers a single saved file being uploaded once and again after a
 * change until stopService, the LeadsMonitor.exe process run under mono with and without the stop
 * argument, and a saved SQL Server data source that cannot be reached. Every test first clears the
 * saved state.
 */
using LeadsMonitor.Controller;
using LeadsMonitor.FileController;
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace LeadsMonitor.Tests
{
    public class ServiceTests
    {
        private readonly TextFileController textFileController = new TextFileController();

        [Fact]
        public void ASavedFileIsUploadedOnceAndAgainAfterItChangesUntilStopped()
        {
            TestSupport.ClearSavedState();
            string file = Path.Combine(TestSupport.NewFolder(), "responses.txt");
            File.WriteAllText(file, "first");
            // The saved path is a single file, and the service receives it under its name with
            // .xml added.
            textFileController.writeTextFile("GOOD-KEY", "NAPERVILLE", file);

            using (WebService service = new WebService(TestSupport.Naperville + " GOOD-KEY"))
            {
                ClientServiceController.startService();
                try
                {
                    Assert.True(TestSupport.WaitUntil(() => service.Received(TestSupport.Naperville, "responses.txt.xml") == "first", 15));
                    // Deleting the received copy and then seeing nothing for four seconds shows
                    // that an unchanged file is not sent again.
                    File.Delete(Path.Combine(service.ReceivedFolder, TestSupport.Naperville, "responses.txt.xml"));
                    Assert.False(TestSupport.WaitUntil(() => service.Received(TestSupport.Naperville, "responses.txt.xml") != null, 4));

                    File.WriteAllText(file, "second");
                    // The write time moves a minute ahead, so it differs from the time at the
                    // earlier upload.
                    File.SetLastWriteTime(file, DateTime.Now.AddMinutes(1));
                    Assert.True(TestSupport.WaitUntil(() => service.Received(TestSupport.Naperville, "responses.txt.xml") == "second", 15));
                }
                finally
                {
                    ClientServiceController.stopService();
                }
                // After stopService, a further change two minutes ahead must not arrive within
                // seven seconds.
                File.WriteAllText(file, "third");
                File.SetLastWriteTime(file, DateTime.Now.AddMinutes(2));
                Assert.False(TestSupport.WaitUntil(() => service.Received(TestSupport.Naperville, "responses.txt.xml") == "third", 7));
            }
        }

        /// <summary>
        /// Runs the program as its users do, and ends it after the wait.
        /// </summary>
        private static void runProgram(WebService service, string arguments, Func<bool> until, int seconds)
        {
            // UseShellExecute must be false for EnvironmentVariables to reach the started process.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LeadsMonitor.exe") + "\" " + arguments) { UseShellExecute = false };
            start.EnvironmentVariables["LEADS_WEB_SERVICE_URL"] = service.Url.TrimEnd('/');
            using (Process program = Process.Start(start))
            {
                // The result of the wait is ignored and the process is killed in any case; callers
                // check their condition afterwards.
                TestSupport.WaitUntil(until, seconds);
                program.Kill();
                program.WaitForExit();
            }
        }

        [Fact]
        public void TheProgramRunsTheServiceUnlessTheArgumentIsStop()
        {
            TestSupport.ClearSavedState();
            string file = Path.Combine(TestSupport.NewFolder(), "responses.txt");
            File.WriteAllText(file, "DRIVER RESPONSE");
            textFileController.writeTextFile("GOOD-KEY", "NAPERVILLE", file);

            using (WebService service = new WebService(TestSupport.Naperville + " GOOD-KEY"))
            {
                Func<bool> received = () => service.Received(TestSupport.Naperville, "responses.txt.xml") != null;
                // With the stop argument nothing may arrive in twelve seconds; with no argument
                // the service must upload within thirty.
                runProgram(service, ApplicationConstant.SERVICE_STOP, received, 12);
                Assert.False(received());
                runProgram(service, "", received, 30);
                Assert.True(received());
            }
        }

        [Fact]
        public void ASqlServerThatCannotBeReachedStartsNoService()
        {
            TestSupport.ClearSavedState();
            // localhost,1 is a SQL Server host,port data source where nothing listens, saved in
            // place of a folder.
            textFileController.writeTextFile("GOOD-KEY", "NAPERVILLE", "localhost,1");
            ClientServiceController.startService();
            Assert.True(TestSupport.WaitUntil(() => TestSupport.ReadEventLog().Contains("No monitoring service accepts the data source localhost,1"), 60));
            Assert.Contains("MCDB_Production", TestSupport.ReadEventLog());
        }
    }
}
