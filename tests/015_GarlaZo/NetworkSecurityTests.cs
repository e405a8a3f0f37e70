using System;
using System.IO;
using GarlaZo;
using KHCommonControls;
using Xunit;

namespace EnterpriseApplications.Tests.GarlaZo
{
    /// <summary>
    /// The file layer with no folder security and no cloud storage set, as on a plain local folder.
    /// </summary>
    [Collection("KHData statics")]
    public class NetworkSecurityTests : IDisposable
    {
        private readonly string msFolder = Path.Combine(Path.GetTempPath(), "garlazo-" + Guid.NewGuid().ToString("N"));

        public NetworkSecurityTests()
        {
            NetworkSecurity.DirectoryCreate(msFolder);
        }

        public void Dispose()
        {
            if (Directory.Exists(msFolder))
                Directory.Delete(msFolder, true);
        }

        [Fact]
        public void WrittenFileExistsAndReadsBack()
        {
            string sFile = Path.Combine(msFolder, "letter.txt");
            Assert.False(NetworkSecurity.FileExists(sFile));
            NetworkSecurity.FileWriteAllText(sFile, "Dear client");
            NetworkSecurity.FileAppendAllText(sFile, ", hello.");
            Assert.True(NetworkSecurity.FileExists(sFile));
            Assert.Equal("Dear client, hello.", NetworkSecurity.FileReadAllText(sFile));
            Assert.Equal(19, NetworkSecurity.FileLength(sFile));
        }

        [Fact]
        public void EnumeratedFilesAreReadBeforeTheCallReturns()
        {
            string sFile = Path.Combine(msFolder, "memo.txt");
            File.WriteAllText(sFile, "x");
            var oAll = NetworkSecurity.DirectoryEnumerateFiles(msFolder);
            var oText = NetworkSecurity.DirectoryEnumerateFiles(msFolder, "*.txt");
            var oTree = NetworkSecurity.DirectoryEnumerateFiles(msFolder, "*.txt", SearchOption.AllDirectories);
            File.Delete(sFile);
            Assert.Equal(new[] { sFile }, oAll);
            Assert.Equal(new[] { sFile }, oText);
            Assert.Equal(new[] { sFile }, oTree);
        }

        [Fact]
        public void CopyRefusesAnExistingTargetUnlessToldToOverwrite()
        {
            string sSource = Path.Combine(msFolder, "new.txt");
            string sTarget = Path.Combine(msFolder, "old.txt");
            File.WriteAllText(sSource, "new");
            File.WriteAllText(sTarget, "old");

            Exception oError = Assert.ThrowsAny<Exception>(() => NetworkSecurity.FileCopy(sSource, sTarget, false));
            Assert.Equal("Target File Already Exists", oError.Message);
            Assert.Equal("old", File.ReadAllText(sTarget));

            NetworkSecurity.FileCopy(sSource, sTarget, true);
            Assert.Equal("new", File.ReadAllText(sTarget));
            Assert.True(File.Exists(sSource));
        }

        [Fact]
        public void MoveLeavesOnlyTheTarget()
        {
            string sSource = Path.Combine(msFolder, "a.txt");
            string sTarget = Path.Combine(msFolder, "sub", "b.txt");
            File.WriteAllText(sSource, "moved");
            NetworkSecurity.DirectoryCreate(Path.GetDirectoryName(sTarget));
            NetworkSecurity.FileMove(sSource, sTarget);
            Assert.False(File.Exists(sSource));
            Assert.Equal("moved", File.ReadAllText(sTarget));
        }

        [Fact]
        public void HardDeleteRemovesReadOnlyFilesAndTheirMirror()
        {
            string sFile = Path.Combine(msFolder, "brief.pdf");
            File.WriteAllText(sFile, "x");
            File.SetAttributes(sFile, FileAttributes.ReadOnly);
            Directory.CreateDirectory(sFile + "_mirrorpath");
            File.WriteAllText(Path.Combine(sFile + "_mirrorpath", "Page_0001.png"), "x");

            NetworkSecurity.DeleteFileHard(sFile);
            Assert.False(File.Exists(sFile));
            Assert.False(Directory.Exists(sFile + "_mirrorpath"));

            Assert.Equal("No path specified", Assert.ThrowsAny<Exception>(() => NetworkSecurity.DeleteFileHard("", false)).Message);
        }

        [Fact]
        public void FolderJobsListAndDeleteTheTree()
        {
            string sSub = Path.Combine(msFolder, "matter", "letters");
            NetworkSecurity.DirectoryCreate(sSub);
            File.WriteAllText(Path.Combine(sSub, "one.txt"), "1");
            File.WriteAllText(Path.Combine(sSub, "two.doc"), "2");

            Assert.Single(NetworkSecurity.DirectoryGetDirectories(Path.Combine(msFolder, "matter")));
            Assert.Equal(new[] { "one.txt" }, Array.ConvertAll(NetworkSecurity.DirectoryGetFiles(sSub, "*.txt"), Path.GetFileName));
            NetworkSecurity.DirectoryDelete(Path.Combine(msFolder, "matter"), true);
            Assert.False(NetworkSecurity.DirectoryExists(Path.Combine(msFolder, "matter")));
        }

        [Fact]
        public void DocumentTextComesFromTheConverterOrElseFromTheHost()
        {
            string sText = Path.Combine(msFolder, "note.txt");
            string sImage = Path.Combine(msFolder, "scan.jpg");
            File.WriteAllText(sText, "Meeting at ten.");
            File.WriteAllText(sImage, "not text");
            NetworkSecurity.GetDocumentTextEventHandler oHost = (string sFile, ref string sDocumentText) => sDocumentText = "host text of " + Path.GetFileName(sFile);
            NetworkSecurity.GetDocumentText += oHost;
            try
            {
                Assert.Equal("Meeting at ten.", NetworkSecurity.FileText(sText).Trim());
                Assert.Equal("host text of scan.jpg", NetworkSecurity.FileText(sImage));
                Assert.Equal("", NetworkSecurity.FileText(sImage, false));
            }
            finally
            {
                NetworkSecurity.GetDocumentText -= oHost;
            }
        }

        [Fact]
        public void CheckoutForOpeningGivesAnUnsecuredFileInPlace()
        {
            string sFile = Path.Combine(msFolder, "open.txt");
            File.WriteAllText(sFile, "x");
            Assert.Equal(sFile, NetworkSecurity.FileGetLocal(sFile, null, "AB"));
            Assert.Null(NetworkSecurity.FileGetLocal(Path.Combine(msFolder, "missing.txt"), null, "AB"));
        }

        [Fact]
        public void CredentialsAreHandedOverOnlyWithTodaysToken()
        {
            string sDay = DateTime.Today.ToString("yyyyMMdd");
            try
            {
                NetworkSecurity.SetClientDocumentsSecurityUserName(Encryption.Encrypt("KHFramework42SetClientDocumentSecurityUserName" + sDay), Encryption.Encrypt(@"CORP\svc"));
                Assert.Equal(@"CORP\svc", Encryption.Decrypt(NetworkSecurity.GetClientDocumentsSecurityUserName(Encryption.Encrypt("KHFramework42GetClientDocumentSecurityUserName" + sDay))));
                Assert.Equal(@"CORP\svc", Encryption.Decrypt(SharedProc.GetConfigurationSetting("ClientDocumentsSecurityUserName")));

                Assert.NotEqual(@"CORP\svc", Encryption.Decrypt(NetworkSecurity.GetClientDocumentsSecurityUserName(Encryption.Encrypt("KHFramework42GetClientDocumentSecurityUserName" + "19990101"))));
                NetworkSecurity.SetClientDocumentsSecurityUserName(Encryption.Encrypt("wrong"), Encryption.Encrypt("intruder"));
                Assert.Equal(@"CORP\svc", Encryption.Decrypt(SharedProc.GetConfigurationSetting("ClientDocumentsSecurityUserName")));
            }
            finally
            {
                NetworkSecurity.SetClientDocumentsSecurityUserName(Encryption.Encrypt("KHFramework42SetClientDocumentSecurityUserName" + sDay), "");
            }
        }

        [Fact]
        public void TimedCopyReportsATargetThatCannotBeOpened()
        {
            string sSource = Path.Combine(msFolder, "memo.txt");
            File.WriteAllText(sSource, "memo");
            Assert.ThrowsAny<IOException>(() => NetworkSecurity.FileCopy(sSource, Path.Combine(msFolder, "missing", "memo.txt"), true, TimeSpan.FromMinutes(1), false));
        }

        [Fact]
        public void LargeCopyRefusesAnExistingTargetWithoutOverwrite()
        {
            string sSource = Path.Combine(msFolder, "new.txt");
            string sTarget = Path.Combine(msFolder, "old.txt");
            File.WriteAllText(sSource, "new");
            File.WriteAllText(sTarget, "old text");

            Exception oError = Assert.ThrowsAny<Exception>(() => NetworkSecurity.LargeFileCopy(sSource, sTarget));
            Assert.Equal("Target File Already Exists", oError.Message);
            Assert.Equal("old text", File.ReadAllText(sTarget));
        }

        [Fact]
        public void LargeCopyOverALongerTargetLeavesOnlyTheSource()
        {
            string sSource = Path.Combine(msFolder, "new.txt");
            string sTarget = Path.Combine(msFolder, "old.txt");
            File.WriteAllText(sSource, "new");
            File.WriteAllText(sTarget, "old text");

            NetworkSecurity.LargeFileCopy(sSource, sTarget, true);
            Assert.Equal("new", File.ReadAllText(sTarget));
        }

        [Fact]
        public void TimedCopyRefusesAnExistingTargetWithoutOverwrite()
        {
            string sSource = Path.Combine(msFolder, "new.txt");
            string sTarget = Path.Combine(msFolder, "old.txt");
            File.WriteAllText(sSource, "new");
            File.WriteAllText(sTarget, "old text");
            NetworkSecurity.FastCopyThread = System.Threading.Thread.CurrentThread;
            try
            {
                Exception oError = Assert.ThrowsAny<Exception>(() => NetworkSecurity.FileCopy(sSource, sTarget, false, TimeSpan.FromMinutes(1), false));
                Assert.Equal("Target File Already Exists", oError.Message);
                Assert.Equal("old text", File.ReadAllText(sTarget));
            }
            finally
            {
                NetworkSecurity.FastCopyThread = null;
            }
        }
    }
}
