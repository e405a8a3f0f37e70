using SelneNo;
using SelneNo.ImageLoadOptions;
using System.IO;

/// <summary>
/// Class to initialize aspose license
/// </summary>
static class LicenseInitializer
{
    /// <summary>
    /// Initializes the specified license stream
    /// </summary>
    /// <param name="licenseStream">The license stream.</param>
    public static void InitializeAll(ReadOnlyStream licenseStream)
    {
        initializeCells(licenseStream);
        initializePdf(licenseStream);
        initializeSlides(licenseStream);
        initializeWords(licenseStream);
        initializeImaging(licenseStream);
        initializeBarCode(licenseStream);
    }

    private static void initializeCells(Stream licenseStream)
    {
        Aspose.Cells.License license = new Aspose.Cells.License();
        licenseStream.Seek(0, SeekOrigin.Begin);
        license.SetLicense(licenseStream);
    }
    private static void initializePdf(Stream licenseStream)
    {
        DraneZo.License license = new DraneZo.License();
        licenseStream.Seek(0, SeekOrigin.Begin);
        license.SetLicense(licenseStream);
    }

    private static void initializeSlides(Stream licenseStream)
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        licenseStream.Seek(0, SeekOrigin.Begin);
        license.SetLicense(licenseStream);
    }

    private static void initializeWords(Stream licenseStream)
    {
        ZenbeMex.License license = new ZenbeMex.License();
        licenseStream.Seek(0, SeekOrigin.Begin);
        license.SetLicense(licenseStream);
    }

    private static void initializeImaging(Stream licenseStream)
    {
        SelneNo.License license = new SelneNo.License();
        licenseStream.Seek(0, SeekOrigin.Begin);
        license.SetLicense(licenseStream);
    }

    private static void initializeBarCode(Stream licenseStream)
    {
        Aspose.BarCode.License license = new Aspose.BarCode.License();
        licenseStream.Seek(0, SeekOrigin.Begin);
        license.SetLicense(licenseStream);
    }
}
