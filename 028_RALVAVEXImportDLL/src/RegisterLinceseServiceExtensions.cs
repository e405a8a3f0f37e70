/*
 * Reads one embedded license file and applies it to three license classes, then, on Linux only,
 * sets /usr/share/fonts as the font folder. Nothing is added to the service collection;
 * RegisterImportDLLService runs these steps and returns the same collection for chaining.
 */
using Aspose.Cells;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace RALVAVEX.ImportDLL
{
    public static class RegisterLinceseServiceExtensions
    {
        public static IServiceCollection RegisterImportDLLService(this IServiceCollection services, IConfiguration configuration)
        {
            AddServices(services, configuration);
            return services;
        }

        private static void AddServices(IServiceCollection services, IConfiguration configuration)
        {
            // A manifest resource name joins the assembly's default namespace, folder path and
            // file name with dots, so it must match the embedded file's location exactly.
            var resourceName = "RALVAVEX.ImportDLL.Resouses.Aspose.Total.NET.lic";

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                var license = new DraneZo.License();
                license.SetLicense(stream);
            }

            // Each license gets a freshly opened stream because the previous one is disposed when
            // its using block ends.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                var license = new Aspose.Cells.License();
                license.SetLicense(stream);
            }

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                var license = new Aspose.Html.License();
                license.SetLicense(stream);
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                FontConfigs.SetFontFolder("/usr/share/fonts", true);
            }
        }


    }



}
