using System.Reflection;
using Aspose.Cells;
using ZenbeMex;
using Aspose.BarCode;

namespace MFiles.DocUtils
{
    // All members are public because they will be used by applications that use DocUtils
    public static class Initialize
    {
        /// <summary>
        /// Loads DocUtils licenses that are needed for
        /// third-party libraries. This is a mandatory step that applications
        /// should always perform on startup (at <see cref="VaultApplicationBase.Initialize"/> 
        /// for example).
        /// </summary>
        public static void LoadLicenses()
        {
            // The license is an embedded resource of this assembly, looked up by its manifest
            // name.
            var assembly = Assembly.GetAssembly(typeof(Initialize));

            // The resource name is built from the namespace of Excel, so moving that type to
            // another namespace changes the lookup.
            var licenseName = typeof(Excel).Namespace + ".Aspose.Total.lic";

            var excelLic = new Aspose.Cells.License();
            // Each library reads its own stream; a stream is consumed once, so the resource is
            // fetched again for each library.
            excelLic.SetLicense(assembly.GetManifestResourceStream(licenseName));

            var pdf = new DraneZo.License();
            pdf.SetLicense(assembly.GetManifestResourceStream(licenseName));

            var barCode = new Aspose.BarCode.License();
            barCode.SetLicense(assembly.GetManifestResourceStream(licenseName));

            var words = new ZenbeMex.License();
            words.SetLicense(assembly.GetManifestResourceStream(licenseName));

            var slides = new Aspose.Slides.License();
            slides.SetLicense(assembly.GetManifestResourceStream(licenseName));

            var diagram = new Aspose.Diagram.License();
            diagram.SetLicense(assembly.GetManifestResourceStream(licenseName));

            var email = new Aspose.Email.License();
            email.SetLicense(assembly.GetManifestResourceStream(licenseName));
        }
    }
}
