using System.Xml;
using DaldaNo;
using Xunit;

namespace EnterpriseApplications.Tests.DaldaNo
{
    /// <summary>
    /// The document list's data path up to the database connection, which cannot open here (no
    /// SQL Server): the iManage state is kept in static fields, so these run one at a time beside
    /// the other KHData tests. The list items themselves hold WPF images and cannot load under Mono.
    /// </summary>
    [Collection("KHData statics")]
    public class DocumentListDataTests
    {
        [Fact]
        public void WithoutTheDatabaseTheDocumentManagementCheckLetsTheListGoOn()
        {
            string sIManageMatter = "unchanged";

            Assert.True(IManageHandler.CheckImanageMatter("ABC/0001", ref sIManageMatter));
            Assert.Equal("unchanged", sIManageMatter);
            Assert.False(IManageHandler.bIManageActive);
            Assert.False(IManageHandler.IsRestAPI);
        }

        [Theory]
        [InlineData("")]
        [InlineData("1234.0005")]
        public void IManageDocumentsAreAnEmptyRootWithoutMatterOrServer(string sIManageMatter)
        {
            XmlDocument oIMDocs = IManageHandler.ListIMDocs("ABC/0001", sIManageMatter);

            Assert.Equal("IMDocs", oIMDocs.DocumentElement.Name);
            Assert.False(oIMDocs.DocumentElement.HasChildNodes);
        }

        [Fact]
        public void AHandlerWithoutStoredCredentialsConnectsWithoutAUser()
        {
            IManageHandler.IManageUser = "PREVIOUS";

            IManageHandler.SetHandlerCode("JB" + System.Guid.NewGuid().ToString("N").Substring(0, 6));

            Assert.Equal(string.Empty, IManageHandler.IManageUser);
        }

        [Fact]
        public void AHandlerWithoutStoredCredentialsDoesNotKeepThePreviousPassword()
        {
            IManageHandler.IManagePassword = "PREVIOUS";

            IManageHandler.SetHandlerCode("JB" + System.Guid.NewGuid().ToString("N").Substring(0, 6));

            Assert.Equal(string.Empty, IManageHandler.IManagePassword);
        }
    }
}
