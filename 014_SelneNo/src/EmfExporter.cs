/*
 * Exports images as EMF. CanExport rejects vector images that still hold operations and accepts
 * any MetaImage. ExportSingleImage writes an EmfImage as it is. For another MetaImage, it replays
 * that image's EMF metafile through a renderer into a recording graphics object and writes the
 * recorded image. SaveCore passes the page settings to Dispatch with a record writer over the
 * stream. Both paths cast options to ICompressible to read the compress flag, so any other options
 * type throws InvalidCastException.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Graphics;
using SelneNo.FileFormats.Emf;

internal sealed class EmfExporter : MetaImageHandlerBase
{
    protected override string GetFormatName()
    {
        return "image/x-emf";
    }

    protected override MetaImage CreateEmptyImage()
    {
        return new EmfImage();
    }

    protected override bool CanExport(Image image, ImageOptionsBase options)
    {
        VectorImage vectorImage = image as VectorImage;
        if (vectorImage != null && vectorImage.HasOperations())
            return false;

        return image is EmfImage || image is MetaImage;
    }

    protected override void ExportSingleImage(Image image, Stream stream, ImageOptionsBase options, Rectangle boundsRect)
    {
        bool compress = ((ICompressible)options).Compress;

        var exImage = image as EmfImage;
        if (exImage != null)
        {
            // Rewinds the stream so the EMF data is written from position 0, whatever the stream's
            // position was.
            stream.Position = 0;
            exImage.WriteTo(stream, compress); // write
            return;
        }

        var imageAsMeta = image as MetaImage;
        if (imageAsMeta != null)
        {
            var gRecorder = new EmfRecorderGraphics2D(
                image.Bounds,
                new Size(100, 100),
                new Size(1, 1)
            )
            {
                VentureLicense = image.GetVentureLicense()
            };

            var mgp = new EmfRecordRenderer(
                imageAsMeta.GetEmfMetafile(options.VectorRasterizationOptions),
                gRecorder,
                image.GetLicenseBufferHandle(),
                image.GetVentureLicense()
            );

            // Rendering fills the recorder; EndRecording then returns the image, which is written
            // and then disposed by the using declaration.
            mgp.Render(null);
            using var exportedImage = gRecorder.EndRecording();
            exportedImage.WriteTo(stream, compress); // write
        }
    }


    protected override void SaveCore(ExporterBase.PageContext context, PaperSettings settings, Stream stream, ImageOptionsBase options,
                              Rectangle boundsRect)
    {
        bool compress = ((ICompressible)options).Compress;
        Dispatch(settings, new EmfRecordWriter(null, new StreamContainer(stream), compress));
    }

}
