using System.IO;
using SelneNo;
using SelneNo.FileFormats.Svg;
using SelneNo.ImageOptions;
using SelneNo.Metadata;
using Aspose.Rendering;

/// <summary>
/// Represents handler for export to SVG.
/// </summary>
internal sealed class SvgExporter : ImageExporterBase
{
    private Image _image;

    public SvgExporter()
    {
    }

    /// <summary>
    /// Gets the file format name.
    /// </summary>
    protected override string GetFormatName()
    {
        return StringTable.GetString(1522905977);
    }

    protected override bool CanExport(Image image, ImageOptionsBase bestSettings)
    {
        var vectorImage = image as VectorImage;
        if (vectorImage != null && vectorImage.RequiresRasterization())
        {
            return false;
        }
        return image is SvgImage;
    }

    protected override bool IsMultiPage()
    {
        return true;
    }

    protected override void SaveImage(Image image, Stream outputStream, ImageOptionsBase settings, Rectangle bounds)
    {
        Log2.Write(StringTable.GetString(1522905955), LogLevel.Info);
        var outStream = outputStream;
        var outCompressFilename = string.Empty;
        SvgOptions opts;
        var tmpSaved = false;
        if (((ICompressible)settings).Compress)
        {
            outCompressFilename = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            tmpSaved = true; // just to simplify control over 'delete' operation
            outStream = new FileStream(outCompressFilename, FileMode.Create);
        }

        try
        {
            Log2.Write(StringTable.GetString(1522905955), LogLevel.Info);

            var rImage = image as SvgImage;
            opts = settings as SvgOptions;
            opts.XmpData = ImageMetadata.PrepareExportXmpMetadata(image, opts);

            SvgImage.Export(outStream, rImage, opts, bounds);
            if (tmpSaved)
            {
                outStream.Position = 0;
                CompressedStreamUtil.WriteCompressed(outStream, outputStream, StringTable.GetString(1522905925));
            }
        }
        finally
        {
            try
            {
                if (outStream != outputStream)
                {
                    outStream.Dispose();
                    File.Delete(outCompressFilename);
                }
            }
            catch
            {
                // DO NOTHING
            }
        }
    }

    protected override void CacheImage(Image image, Stream outputStream, ImageOptionsBase settings, RenderHost.ExportContext context, Rectangle bounds, bool repeatExport)
    {
        _image = image;
    }

    protected override void ExportPage(RenderHost.ExportContext context, GarmenixPage page, Stream outputStream, ImageOptionsBase settings, Rectangle bounds)
    {
        var outStream = outputStream;
        var outCompressFilename = string.Empty;
        var tmpSaved = false; // just to simplify control over 'delete' operation

        var opts = (SvgOptions)settings;
        if (opts.Compress)
        {
            outCompressFilename = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            tmpSaved = true;
            outStream = new FileStream(outCompressFilename, FileMode.Create);
        }
        try
        {
            opts.XmpData = ImageMetadata.PrepareExportXmpMetadata(_image, opts);
            ValueHolder6 creationOptions = opts.ToSvgVisualizationOptions();
            creationOptions.SetTarget(opts.ResourceKeeperBridge ?? SvgResourceKeeperCallback.CreateBridge(new StreamResourceKeeper(outStream)));

            SvgPageWriter.WritePage(page, false, outStream, creationOptions);
            if (tmpSaved)
            {
                outStream.Position = 0;
                CompressedStreamUtil.WriteCompressed(outStream, outputStream, StringTable.GetString(1522905925));
            }
        }
        finally
        {
            try
            {
                if (outStream != outputStream)
                {
                    outStream.Dispose();
                    File.Delete(outCompressFilename);
                }
            }
            catch
            {
                // DO NOTHING
            }
        }
    }

    private sealed class StreamResourceKeeper : SvgResourceKeeperCallback
    {
        private readonly Stream _outStream;

        public StreamResourceKeeper(Stream outStream)
        {
            _outStream = outStream;
        }

        public override string OnImageResourceReady(byte[] imageData, SvgImageType imageType, string fileName, ref bool cancel)
        {
            cancel = true;
            return fileName;
        }
    }
}
