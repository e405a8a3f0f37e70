/*
 * Exports raster images as JPEG 2000. BeginExport checks the options before any writing starts.
 * ExportImage then wraps those options in image metadata and passes the canvas, stream, metadata
 * and damaged bounds to the JPEG 2000 writer.
 */
using System;
using System.IO;
using ZenviNor.FileFormats.Jpeg2000;
using ASBRect = ZenviNor.Rectangle;

#nullable disable

internal sealed class Jpeg2000ImageHandler : ImageExporter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetFormatName() => ResourceStrings2.GetString(-923693223);

    /// <summary>
    /// Direct export is never offered for this format, whatever the image or options.
    /// </summary>
    protected override bool CanExportDirectly(CadRasterImage2 image, ImageBase fileParams) => false;

    protected override bool IsMergedExport() => true;

    protected override void ExportImage(ImageExporter4.PageInfo image, RasterCanvas jp2Data, System.IO.Stream stream, ImageBase fileParams, ASBRect damagedBounds)
    {
        // The cast throws InvalidCastException for other option types, so this step depends on
        // BeginExport having rejected them first.
        var compressParams = new ImageMetadata2((Jpeg2000Options)fileParams);

        Jpeg2000Image2.WriteImage(jp2Data, stream, compressParams, damagedBounds);
    }

    protected override void BeginExport(CadRasterImage2 image, System.IO.Stream stream, ImageBase fileParams, ImageExporter4.PageInfo jp2Data, ASBRect damagedBounds, bool useDivisibleBy32ImageSizes)
    {
        var options = fileParams;

        // Options that are not Jpeg2000Options are rejected here with an ArgumentException.
        if (!(options is Jpeg2000Options opts))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923693270), ResourceStrings2.GetString(-923693302));
        }

        // The Jpt codec is refused with a Jpeg2000Exception; every other codec passes this check.
        if (opts.Codec() == ZenviNor.FileFormats.Jpeg2000.Jpeg2000Codec.Jpt)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.Jpeg2000Exception(ResourceStrings2.GetString(-923693281));
        }
    }
}
