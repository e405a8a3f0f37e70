using System;
using System.Diagnostics;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using RALVAVEX.ImportDLL;
using Xunit;

namespace EnterpriseApplications.Tests.ImportDLL
{
    public class RegisterImportDLLServiceTests
    {
        /// <summary>
        /// No licence is embedded and no key exists: the start-up stops at the first licence, the PDF library's, and
        /// registers nothing.
        /// </summary>
        [Fact]
        public void StopsAtTheFirstLicence()
        {
            IServiceCollection services = new ServiceCollection();

            Exception e = Assert.ThrowsAny<Exception>(() => services.RegisterImportDLLService(new ConfigurationBuilder().Build()));

            var thrower = new StackTrace(e).GetFrame(0).GetMethod();
            Assert.Equal("DraneZo.License", thrower.DeclaringType.FullName);
            Assert.Equal("SetLicense", thrower.Name);
            Assert.Empty(services);
        }
    }
}
