/*
 * Applies one license stream to thirteen libraries in turn. Each library has a small method that
 * creates its License object, rewinds the shared stream to its start and calls SetLicense. The
 * rewind matters because every SetLicense call reads the same stream, and a previous call may
 * leave the position anywhere. ApplyAllLicenses fixes the order, and an exception from any step
 * stops the remaining ones.
 */
using Aspose.BarCode;
using ZenviNor;
using Aspose.Cells;
using Aspose.Diagram;
using Aspose.Email;
using SelneNo;
using Aspose.Note;
using DraneZo;
using Aspose.PSD;
using Aspose.Slides;
using PribeVik;
using ZenbeMex;
using Aspose.Zip;
using System.IO;
internal static class LicenseLoader
{
    /// <summary>
    /// The stream must support seeking, since every step seeks to offset 0 first. It is not closed
    /// or disposed here, so the caller keeps ownership of it.
    /// </summary>
    public static void ApplyAllLicenses(ReadOnlyStreamWrapper stream)
    {
        ApplyCellsLicense(stream);
        ApplyPdfLicense(stream);
        ApplySlidesLicense(stream);
        ApplyWordsLicense(stream);
        ApplyDiagramLicense(stream);
        ApplyEmailLicense(stream);
        ApplyTasksLicense(stream);
        ApplyImagingLicense(stream);
        ApplyCadLicense(stream);
        ApplyNoteLicense(stream);
        ApplyBarCodeLicense(stream);
        ApplyZipLicense(stream);
        ApplyPsdLicense(stream);
    }
    private static void ApplyCellsLicense(ReadOnlyStreamWrapper stream)
    {
        // Seeking right before SetLicense means each library reads the stream from its first byte,
        // whatever earlier calls consumed.
        Aspose.Cells.License license = new Aspose.Cells.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyPdfLicense(ReadOnlyStreamWrapper stream)
    {
        DraneZo.License license = new DraneZo.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplySlidesLicense(ReadOnlyStreamWrapper stream)
    {
        Aspose.Slides.License license = new Aspose.Slides.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyWordsLicense(ReadOnlyStreamWrapper stream)
    {
        ZenbeMex.License license = new ZenbeMex.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyDiagramLicense(ReadOnlyStreamWrapper stream)
    {
        Aspose.Diagram.License license = new Aspose.Diagram.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyEmailLicense(ReadOnlyStreamWrapper stream)
    {
        Aspose.Email.License license = new Aspose.Email.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyTasksLicense(ReadOnlyStreamWrapper stream)
    {
        PribeVik.License license = new PribeVik.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyImagingLicense(ReadOnlyStreamWrapper stream)
    {
        SelneNo.License license = new SelneNo.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyCadLicense(ReadOnlyStreamWrapper stream)
    {
        ZenviNor.License license = new ZenviNor.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyNoteLicense(ReadOnlyStreamWrapper stream)
    {
        Aspose.Note.License license = new Aspose.Note.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyBarCodeLicense(ReadOnlyStreamWrapper stream)
    {
        Aspose.BarCode.License license = new Aspose.BarCode.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyZipLicense(ReadOnlyStreamWrapper stream)
    {
        Aspose.Zip.License license = new Aspose.Zip.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
    private static void ApplyPsdLicense(ReadOnlyStreamWrapper stream)
    {
        Aspose.PSD.License license = new Aspose.PSD.License();
        stream.Seek(0L, SeekOrigin.Begin);
        license.SetLicense(stream);
    }
}
