/*
 * Applies one license stream to twelve separate libraries in a fixed order, each through its own
 * License object's SetLicense. All twelve calls reuse the same StreamSource. An exception from any
 * SetLicense propagates and skips the loads that come after it.
 */
using System.IO;

internal static class LicenseLoader3 {
   /// <summary>
   /// The source must support seeking, and each loader passes it to SetLicense cast to Stream.
   /// </summary>
   public static void LoadAllLicenses(StreamSource source) {
      LoadCellsLicense(source);
      LoadPdfLicense(source);
      LoadSlidesLicense(source);
      LoadWordsLicense(source);
      LoadDiagramLicense(source);
      LoadEmailLicense(source);
      LoadTasksLicense(source);
      LoadImagingLicense(source);
      LoadCadLicense(source);
      LoadBarCodeLicense(source);
      LoadZipLicense(source);
      LoadPsdLicense(source);
   }
   private static void LoadCellsLicense(StreamSource source) {
      Aspose.Cells.License license = new Aspose.Cells.License();
      // Rewinding is needed because the previous loader has already read the stream. Without it,
      // every library after the first would start reading wherever the last one stopped. The same
      // seek is repeated in each loader below for the same reason.
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadPdfLicense(StreamSource source) {
      DraneZo.License license = new DraneZo.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadSlidesLicense(StreamSource source) {
      Aspose.Slides.License license = new Aspose.Slides.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadWordsLicense(StreamSource source) {
      ZenbeMex.License license = new ZenbeMex.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadDiagramLicense(StreamSource source) {
      Aspose.Diagram.License license = new Aspose.Diagram.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadEmailLicense(StreamSource source) {
      Aspose.Email.License license = new Aspose.Email.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadTasksLicense(StreamSource source) {
      PribeVik.License license = new PribeVik.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadImagingLicense(StreamSource source) {
      SelneNo.License license = new SelneNo.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadCadLicense(StreamSource source) {
      ZenviNor.License license = new ZenviNor.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadBarCodeLicense(StreamSource source) {
      Aspose.BarCode.License license = new Aspose.BarCode.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadZipLicense(StreamSource source) {
      Aspose.Zip.License license = new Aspose.Zip.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
   private static void LoadPsdLicense(StreamSource source) {
      Aspose.PSD.License license = new Aspose.PSD.License();
      source.Seek(0, SeekOrigin.Begin);
      license.SetLicense((Stream)source);
   }
}
