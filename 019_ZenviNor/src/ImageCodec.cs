/*
 * Exporter that declines direct export and reports merged export, so its work is saving the
 * rendered canvas as PNG; direct raster export throws NotSupportedException.
 */
using System.IO;

internal sealed class ImageCodec : ImageExporter2
{
    protected override string GetFormatName() => ResourceStrings2.GetString(-923565418);

    protected override bool CanExportDirectly(CadRasterImage2 image, ImageBase options) => false;

    protected override bool IsMergedExport() => true;

    protected override void ExportRaster(
      CadRasterImage2 image,
      Stream outputStream,
      ImageBase options,
      ZenviNor.Rectangle imageRectangle)
    {
        throw new System.NotSupportedException();
    }

    protected override void ExportImage(
      ImageExporter4.PageInfo renderer,
      RasterCanvas dicomimage,
      Stream outputStream,
      ImageBase options,
      ZenviNor.Rectangle imageRectangle)
    {
        // Options that are not PngOptions become null here and are passed on to the writer as
        // null.
        PngOptions performOptions = options as PngOptions;
        bool flag = FlagReader.ReadFlag(dicomimage).IsSet();
        PngWriter.Save(outputStream, dicomimage, performOptions, imageRectangle, flag, null);
    }
}
