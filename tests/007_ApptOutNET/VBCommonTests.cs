using ApptOutNET;
using Microsoft.Win32;
using Xunit;

namespace EnterpriseApplications.Tests.ApptOutNET
{
    [Collection("KHData statics")]
    public class VBCommonTests
    {
        [Fact]
        public void AppRegistryKeyIsCreatedUnderEvlavelAndKeepsValues()
        {
            using (RegistryKey oKey = RegCode.GetAppRegistryKey())
            {
                Assert.EndsWith(@"\Software\Evlavel\ApptOutNET", oKey.Name, System.StringComparison.OrdinalIgnoreCase);
                oKey.SetValue("LastExport", "20240131");
            }
            using (RegistryKey oKey = RegCode.GetAppRegistryKey())
            {
                Assert.Equal("20240131", oKey.GetValue("LastExport"));
                oKey.DeleteValue("LastExport");
            }
        }

        [Fact]
        public void QueriesWithoutADatabaseFailAndReleaseTheConnection()
        {
            Assert.Null(DBCode.GetDataSet("SELECT * FROM Diary"));
            Assert.Null(DBCode.moKHD);
            Assert.False(DBCode.ExecuteQuery("UPDATE Diary SET Exported = 1"));
            Assert.Null(DBCode.moKHD);
            Assert.False(DBCode.ExecuteQueryStayConnected("UPDATE Diary SET Exported = 1"));
            Assert.NotNull(DBCode.moKHD);
            Assert.True(DBCode.CloseDBConnection());
        }
    }
}
