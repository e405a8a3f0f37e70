/*
 * Saves a raster image as TIFF in three steps. BeginSave checks the options, wraps the stream and
 * writes the header; ExportRaster passes the image to TiffFrame.dnlo with the shared writer;
 * EndSave disposes the stream container. ExportRaster relies on BeginSave having created the
 * writer first.
 */
using System;
using System.IO;

internal class TiffExporter : RasterizingExporter
{
    private SelneNo.StreamContainer streamContainer = null;

    private SelneNo.FileFormats.Tiff.FileManagement.TiffStreamWriter tiffWriter = null;

    public TiffExporter() { }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string FormatName()
    {
        return StringTable.GetString(1522905717);
    }

    protected override bool CanSaveImage(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        return false;
    }

    protected override bool SupportsPages()
    {
        return false;
    }

    protected override void ExportRaster(RenderHost.ExportContext context, SelneNo.RasterImage image, Stream stream,
        SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        SelneNo.FileFormats.Tiff.TiffFrame.dnlo(image, this.tiffWriter, context.awyn() == context.awyj() - 1,
            (SelneNo.ImageOptions.TiffOptions)options, bounds);
    }

    protected override void BeginSave(SelneNo.Image image, Stream stream, SelneNo.ImageOptionsBase options,
        RenderHost.ExportContext context, SelneNo.Rectangle bounds, bool flag)
    {
        SelneNo.ImageOptions.TiffOptions tiffOptions = options as SelneNo.ImageOptions.TiffOptions;
        if (tiffOptions == null)
        {
            // Options of any other type are rejected before the stream is wrapped or the header is
            // written.
            throw new ArgumentException(StringTable.GetString(1522905726), StringTable.GetString(1522905682));
        }
        tiffOptions.domz(image.BackgroundColor);
        this.streamContainer = new SelneNo.StreamContainer(stream);
        // This is an exact type check, so any subclass of TiffOptions makes it true.
        bool isDerivedOptions = !(tiffOptions.GetType() == typeof(SelneNo.ImageOptions.TiffOptions));
        this.tiffWriter = SelneNo.FileFormats.Tiff.FileManagement.TiffStreamFactory.GetTiffWriter(
            this.streamContainer, tiffOptions.ByteOrder, isDerivedOptions);
        this.tiffWriter.WriteHeader();
    }

    protected override void EndSave(bool flag, RenderHost.ExportContext context)
    {
        this.streamContainer.Dispose();
    }
}
