/*
 * Checks two shared stores: the event log reads back newest entry first, and a read-detail label
 * holds its last written value, while an unwritten label reads back as empty.
 */
using LeadsMonitor.FileController;
using LeadsMonitor.Util;
using System;
using Xunit;

namespace LeadsMonitor.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void TheEventLogPutsTheNewestEntryFirst()
        {
            // GUIDs keep the entries unique, so earlier runs' log lines cannot match.
            string older = "older entry " + Guid.NewGuid();
            string newer = "newer entry " + Guid.NewGuid();
            UtilityFunctions.Log(older);
            UtilityFunctions.Log(newer);
            string log = TestSupport.ReadEventLog();
            Assert.True(log.IndexOf(newer) >= 0 && log.IndexOf(newer) < log.IndexOf(older));
        }

        [Fact]
        public void ReadDetailsAreReadBackUnderTheirLabel()
        {
            TextFileController textFileController = new TextFileController();
            textFileController.writeFileReadDetails("41", ApplicationConstant.readedDataId, ApplicationConstant.fileUploadedTempDetails);
            textFileController.writeFileReadDetails("42", ApplicationConstant.readedDataId, ApplicationConstant.fileUploadedTempDetails);
            // The second write replaces the first under the same label.
            Assert.Equal("42", textFileController.readFieldsTextFile(ApplicationConstant.readedDataId, ApplicationConstant.fileUploadedTempDetails, false));
            // A label never written gives an empty string, not null.
            Assert.Equal("", textFileController.readFieldsTextFile(ApplicationConstant.lastModified, ApplicationConstant.fileUploadedTempDetails, false));
        }
    }
}
