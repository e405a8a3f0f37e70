/*
 * Writes raster pages to a stream as TIFF through the exporter hooks. BeginExport checks the
 * options, wraps the stream, creates the writer and writes the header. ExportImage writes each
 * page through that writer, and EndExport disposes the wrapper. Both fields are set only in
 * BeginExport, so it must run first.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.Exif;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffImageSaver : ImageExporter2
{
    protected override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923565412);
    }

    protected override bool CanExportDirectly(CadRasterImage2 image, ImageBase options)
    {
        return false;
    }

    protected override bool IsMergedExport()
    {
        return false;
    }

    protected override void ExportImage(ImageExporter4.PageInfo page, RasterCanvas layer, Stream stream, ImageBase options, Rectangle boundsRectangle)
    {
        ExifData exifData = null;
        ReportDocument imageBlock = null;
        // EXIF data and the image block carry over only from a TiffRasterImage; otherwise both
        // stay null.
        if (layer is TiffRasterImage)
        {
            TiffRasterImage tiffImage = (TiffRasterImage)layer;
            exifData = tiffImage.GetExif();
            imageBlock = tiffImage.GetImageBlock();
        }
        // The flag is true only on the last page, where slot equals depth − 1.
        TiffRasterImage.WriteTiffImage(layer, this.writer, page.GetSlot() == page.GetDepth() - 1, (TiffImageOptions)options, exifData, imageBlock, boundsRectangle);
    }

    protected override void BeginExport(CadRasterImage2 image, Stream stream, ImageBase options, ImageExporter4.PageInfo page, Rectangle boundsRectangle, bool useExact)
    {
        TiffImageOptions tiffOptions = options as TiffImageOptions;
        if (tiffOptions == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923696809), ResourceStrings2.GetString(-923696853));
        }
        // This changes the options object the caller passed in.
        tiffOptions.SetBackgroundColor(image.GetBackgroundColor());
        this.streamContainer = new StreamContainer(stream);
        this.writer = TiffStreamFactory.CreateWriter(this.streamContainer, tiffOptions.GetByteOrder());
        // The header holds the byte-order word, then 42, then the offset 8, which places the first
        // directory right after these 8 bytes.
        short[] buffer = new short[]
        {
            (short)tiffOptions.GetByteOrder(),
            42
        };
        this.writer.WriteSShortArray(buffer);
        this.writer.WriteULong(8U);
    }

    protected override void EndExport(bool disposing, ImageExporter4.PageInfo page)
    {
        // The container is disposed whether or not disposing is true.
        this.streamContainer.Dispose();
    }

    private StreamContainer streamContainer;

    private TiffStreamWriter writer;
}
