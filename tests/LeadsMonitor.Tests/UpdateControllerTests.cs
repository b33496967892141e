/*
 * Checks UpdateController against a served version and exe. checkUpdate must report a newer major
 * or minor part as mandatory, a newer build or revision as available, and an older, equal,
 * unparsable or empty version as none. update must copy the served exe into Downloads.
 */
using LeadsMonitor.Controller;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LeadsMonitor.Tests
{
    public class UpdateControllerTests
    {
        /// <summary>
        /// The program's version with one part moved by the given step.
        /// </summary>
        private static string programVersionWith(int part, int step)
        {
            // Expects the program version to be all numeric with at least part+1 parts, or Parse
            // and the index throw.
            int[] parts = TestSupport.ProgramVersion.Split('.').Select(int.Parse).ToArray();
            parts[part] += step;
            return string.Join(".", parts);
        }

        private static string checkUpdateAgainst(string servedVersion)
        {
            // The service is started with no keys, and only the version matters here.
            using (new WebService("", servedVersion))
            {
                return new UpdateController().checkUpdate();
            }
        }

        [Fact]
        public void ANewerMajorOrMinorIsMandatoryAndANewerBuildOrRevisionAvailable()
        {
            Assert.Equal(ApplicationConstant.UPDATE_MANDOTORY, checkUpdateAgainst(programVersionWith(0, 1)));
            Assert.Equal(ApplicationConstant.UPDATE_MANDOTORY, checkUpdateAgainst(programVersionWith(1, 1)));
            Assert.Equal(ApplicationConstant.UPDATE_AVAILABLE, checkUpdateAgainst(programVersionWith(2, 1)));
            Assert.Equal(ApplicationConstant.UPDATE_AVAILABLE, checkUpdateAgainst(programVersionWith(3, 1)));
            Assert.Equal(ApplicationConstant.UPDATE_NONE, checkUpdateAgainst(programVersionWith(0, -1).Split('.')[0] + ".9.9.9"));
            Assert.Equal(ApplicationConstant.UPDATE_NONE, checkUpdateAgainst(TestSupport.ProgramVersion));
            Assert.Equal(ApplicationConstant.UPDATE_NONE, checkUpdateAgainst("not a version"));
            Assert.Equal(ApplicationConstant.UPDATE_NONE, checkUpdateAgainst(""));
        }

        [Fact]
        public void UpdateWritesTheServedExeToDownloads()
        {
            // The served exe is the stand-in itself, which started with no arguments only prints
            // its usage and ends.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LeadsWebService.exe");
            string downloaded = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads", "leadsMonitor.exe");
            // Removes an earlier download, so the comparison checks this run's file; File.Delete
            // does not throw when the file is absent.
            File.Delete(downloaded);
            using (new WebService("", TestSupport.ProgramVersion, exe))
            {
                new UpdateController().update();
            }
            Assert.Equal(File.ReadAllBytes(exe), File.ReadAllBytes(downloaded));
        }
    }
}
