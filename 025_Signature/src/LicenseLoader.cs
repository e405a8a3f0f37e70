using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Wmf;
using SelneNo.ImageOptions;
using System.IO;

internal static class LicenseLoader
{
    /// <summary>
    /// Applies the license to the Pdf, Imaging, Words, Cells and Slides libraries.
    /// </summary>
    /// <param name="licStream">The license stream.</param>
    internal static void ApplyAllLicenses(Stream licStream)
    {
        var pdfLic = new DraneZo.License();
        pdfLic.SetLicense(licStream);
        licStream.Seek(0, SeekOrigin.Begin);

        var imgLic = new SelneNo.License();
        imgLic.SetLicense(licStream);
        licStream.Seek(0, SeekOrigin.Begin);

        var wiLic = new ZenbeMex.License();
        wiLic.SetLicense(licStream);
        licStream.Seek(0, SeekOrigin.Begin);

        var wiLicCell = new Aspose.Cells.License();
        wiLicCell.SetLicense(licStream);
        licStream.Seek(0, SeekOrigin.Begin);

        var slideLic = new Aspose.Slides.License();
        slideLic.SetLicense(licStream);
    }
}
