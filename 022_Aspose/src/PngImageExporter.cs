/*
 * Writes a raster image as PNG by passing the stream, the image, the PNG options, the bounds and
 * the image state's alpha flag to PngWriter.Save. The generic ExportImage path throws
 * NotSupportedException.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

internal sealed class PngImageExporter : ImageSaverBase2
{
    protected override string SupportsMultiPage
    {
        get { return StringTable.DecodeString(2109629665); }
    }

    protected override bool CanExport(Image image, ImageOptionsBase options)
    {
        return false;
    }

    protected override bool IsCancelled()
    {
        return true;
    }

    protected override void ExportImage(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        throw new NotSupportedException();
    }

    protected override void SaveRaster(ImageExporterBase.ExportState state, RasterImage image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        // The as cast yields null when the options are not PngOptions, and that null is passed on
        // to PngWriter.
        PngOptions pngOptions = options as PngOptions;
        ImageStateFactory.ImageState imageState = ImageStateFactory.CreateImageState(image);
        bool hasAlpha = imageState.HasAlpha();
        PngWriter.Save(stream, image, pngOptions, bounds, hasAlpha, null);
    }
}
