using System;
using System.IO;
using GalvoNix;
using Xunit;

namespace EnterpriseApplications.Tests.GalvoNix
{
    /// <summary>
    /// KHData keeps its settings in static fields, so every test that builds one runs in this
    /// collection, one at a time.
    /// </summary>
    [CollectionDefinition("KHData statics", DisableParallelization = true)]
    public class KHDataStatics
    {
    }

    [Collection("KHData statics")]
    public class KHDataTests : IDisposable
    {
        private readonly string msFolder = Path.Combine(Path.GetTempPath(), "khdata-" + Guid.NewGuid().ToString("N"));

        public KHDataTests()
        {
            Directory.CreateDirectory(msFolder);
        }

        public void Dispose()
        {
            Directory.Delete(msFolder, true);
        }

        [Fact]
        public void SettingsComeFromTheSamIniTheConsoleIniPointsAt()
        {
            string sInstall = Path.Combine(msFolder, "install");
            string sConsoleFolder = Path.Combine(msFolder, "data", "VirtualStore", "Windows");
            Directory.CreateDirectory(sInstall);
            Directory.CreateDirectory(sConsoleFolder);
            File.WriteAllText(Path.Combine(sInstall, "sam.ini"), "[Database]\nServer=dbserver01\nPort=1444\nDatabase=Evlavel\n");
            File.WriteAllText(Path.Combine(sConsoleFolder, "console.ini"), "[console]\nExePath=" + sInstall + "\nCurrentLogon=JBLOGGS\n");
            string sOld = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(msFolder, "data"));
            try
            {
                using (KHData oData = new KHData())
                {
                    Assert.Equal(sInstall, oData.EvlavelExePath());
                    Assert.Equal("dbserver01", oData.EvlavelServer());
                    Assert.Equal("1444", oData.EvlavelPort());
                    Assert.Equal("JBLOGGS", oData.CurrentLogon());

                    // Another INI named without ".ini" lives beside sam.ini.
                    Assert.Equal(KHData.SetIniErrors.Success, oData.SetINIValue(KHData.INIFileLocations.ExePath, "Diary", "Export", "Folder", "out"));
                    Assert.True(File.Exists(Path.Combine(sInstall, "Diary.ini")));
                    Assert.Equal("out", oData.GetINIValue(KHData.INIFileLocations.ExePath, "Diary", "Export", "Folder"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", sOld);
            }
        }

        [Fact]
        public void IniValuesAreWrittenIntoTheirSectionAndReadBack()
        {
            string sIni = Path.Combine(msFolder, "settings.ini");
            File.WriteAllText(sIni, "[Other]\nKey=keep\n\n[Main]\nPort=1\n");
            using (KHData oData = new KHData())
            {
                Assert.Equal(KHData.SetIniErrors.Success, oData.SetINIValue(KHData.INIFileLocations.AbsolutePath, sIni, "Main", "Port", "1433"));
                Assert.Equal(KHData.SetIniErrors.Success, oData.SetINIValue(KHData.INIFileLocations.AbsolutePath, sIni, "Main", "Server", "db"));
                Assert.Equal(KHData.SetIniErrors.Success, oData.SetINIValue(KHData.INIFileLocations.AbsolutePath, sIni, "New", "Name", "x"));

                Assert.Equal("1433", oData.GetINIValue(KHData.INIFileLocations.AbsolutePath, sIni, "Main", "Port"));
                Assert.Equal("db", oData.GetINIValue(KHData.INIFileLocations.AbsolutePath, sIni, "Main", "Server"));
                Assert.Equal("keep", oData.GetINIValue(KHData.INIFileLocations.AbsolutePath, sIni, "Other", "Key"));
                Assert.Equal("x", oData.GetINIValue(KHData.INIFileLocations.AbsolutePath, sIni, "New", "Name"));
                Assert.Equal("", oData.GetINIValue(KHData.INIFileLocations.AbsolutePath, sIni, "Main", "Missing"));
                Assert.Equal(1, File.ReadAllText(sIni).Split(new[] { "[Main]" }, StringSplitOptions.None).Length - 1);
            }
        }

        [Fact]
        public void MissingIniFileReadsEmptyAndIsNotCreated()
        {
            string sIni = Path.Combine(msFolder, "none.ini");
            using (KHData oData = new KHData())
                Assert.Equal("", oData.GetINIValue(KHData.INIFileLocations.AbsolutePath, sIni, "Main", "Port"));
            Assert.False(File.Exists(sIni));
        }

        [Fact]
        public void ErrorIsLoggedToTheFileWhenTheDatabaseCannotTakeIt()
        {
            string sOld = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", msFolder);
            try
            {
                Exception oError;
                try { throw new InvalidOperationException("disk full"); }
                catch (Exception ex) { oError = ex; }

                string sLog;
                using (KHData oData = new KHData())
                    sLog = oData.LogError(oError, "SaveLetter", "Tests", "1.0");

                Assert.Equal(Path.Combine(msFolder, "Evlavel", "Errors", "LOGHandler.txt"), sLog.Replace('\\', '/'));
                string sText = File.ReadAllText(sLog);
                Assert.Contains("disk full", sText);
                Assert.Contains("ErrorIsLoggedToTheFileWhenTheDatabaseCannotTakeIt", sText);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sOld);
            }
        }

        [Fact]
        public void ErrorThatWasNeverThrownIsLoggedToTheFile()
        {
            string sOld = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", msFolder);
            try
            {
                string sLog;
                using (KHData oData = new KHData())
                    sLog = oData.LogError(new InvalidOperationException("disk full"), "SaveLetter", "Tests", "1.0");

                Assert.NotEqual("FAIL", sLog);
                Assert.Contains("disk full", File.ReadAllText(sLog));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sOld);
            }
        }

        [Fact]
        public void DatabaseCallsWithoutADatabaseStopAtTheConnection()
        {
            using (KHData oData = new KHData())
            {
                Assert.Null(oData.EvlavelConnection());
                Assert.NotEqual(0, oData.KHErrorCode());
                Assert.Null(oData.FillDataSet("[dbo].[ky_NETGetSettings]"));
                Assert.Equal(-1, oData.ExecuteStatement("SELECT 1"));
                Assert.False(oData.RunSQLCommand("UPDATE Diary SET Done = 1"));
                Assert.NotEqual("", oData.KHError());
            }
        }
    }
}
