/*
 * Applies one license stream to nine product libraries in a fixed order, using each library's
 * License type and its SetLicense call. Each setter rewinds the shared stream before reading, so
 * the stream must be seekable. There is no exception handling, so an exception from any SetLicense
 * call skips all the products after it.
 */
using System.IO;

/// <summary>
/// Represents methods to activate Aspose.Total products.
/// </summary>
internal static class LicenseLoader
{
    public static void ApplyAllLicenses(PassThroughStream stream)
    {
        SetCellsLicense(stream);
        SetPdfLicense(stream);
        SetSlidesLicense(stream);
        SetWordsLicense(stream);
        SetEmailLicense(stream);
        SetImagingLicense(stream);
        SetNoteLicense(stream);
        SetBarCodeLicense(stream);
        SetZipLicense(stream);
    }

    private static void SetCellsLicense(PassThroughStream stream)
    {
        Aspose.Cells.License license = new Aspose.Cells.License();
        // Without the rewind, each later SetLicense would start reading wherever the previous call
        // stopped, possibly at the end of the stream.
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }

    private static void SetPdfLicense(PassThroughStream stream)
    {
        DraneZo.License license = new DraneZo.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }

    private static void SetSlidesLicense(PassThroughStream stream)
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }

    private static void SetWordsLicense(PassThroughStream stream)
    {
        ZenbeMex.License license = new ZenbeMex.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }

    private static void SetEmailLicense(PassThroughStream stream)
    {
        Aspose.Email.License license = new Aspose.Email.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }

    private static void SetImagingLicense(PassThroughStream stream)
    {
        SelneNo.License license = new SelneNo.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }

    private static void SetNoteLicense(PassThroughStream stream)
    {
        Aspose.Note.License license = new Aspose.Note.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }

    private static void SetBarCodeLicense(PassThroughStream stream)
    {
        Aspose.BarCode.License license = new Aspose.BarCode.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }

    private static void SetZipLicense(PassThroughStream stream)
    {
        Aspose.Zip.License license = new Aspose.Zip.License();
        // The stream is not rewound after this last call, so the caller gets it back at whatever
        // position this read left it.
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
}
