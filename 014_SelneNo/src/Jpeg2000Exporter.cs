/*
 * Exports a raster image as JPEG 2000 through the shared exporter base. BeginExport rejects
 * options that are not Jpeg2000Options and refuses the Jpt codec. RenderRaster wraps the options
 * in Jpeg2000Metadata and passes the image, stream and bounds to Jpeg2000Image.SaveBitmap.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.ImageOptions;

internal sealed class Jpeg2000Exporter : ImageExporterBase
{
    protected override string GetFormatName()
    {
        return StringDecoder.DecodeString(312535623);
    }

    protected override bool CanExport(Image image, ImageOptionsBase options)
    {
        return false;
    }

    protected override bool ShouldStopExport()
    {
        return true;
    }

    protected override void RenderRaster(ExporterBase.PageContext context, RasterImage image, Stream stream,
        ImageOptionsBase options,
        Rectangle bounds)
    {
        // This is a direct cast, so options of any other type throw InvalidCastException here
        // rather than the ArgumentException raised in BeginExport.
        var jpeg2000Options = new Jpeg2000Metadata((Jpeg2000Options)options);
        Jpeg2000Image.SaveBitmap(image, stream, jpeg2000Options, bounds);
    }

    protected override void BeginExport(Image image, Stream stream, ImageOptionsBase options, ExporterBase.PageContext context, Rectangle bounds, bool flag)
    {
        var jpeg2000Options = options as Jpeg2000Options;
        if (jpeg2000Options == null)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312533378), StringDecoder.DecodeString(312535638));
        }

        // Options that choose the Jpt codec are refused with a Jpeg2000Exception.
        if (jpeg2000Options.Codec == Jpeg2000Codec.Jpt)
            throw new Jpeg2000Exception(StringDecoder.DecodeString(312535661));
    }
}
