/*
 * Writes a raster image to a stream by one of two paths. CanExportDirectly sends CachedImage
 * inputs to ExportDirectly, which writes the cached data in one step. Other inputs go through
 * BeginExport, which stores the source image, and then Paint, which exports markup, encodes it as
 * UTF-8, and either writes the bytes as they are or passes them to ImageExporter5 with the image.
 * Both paths send output to a temporary file when the options' toggle is enabled, then compress
 * that file into the caller's stream and delete it. Paint depends on BeginExport having run first.
 */
using System.IO;
using System.Text;

internal sealed class RasterImageExporter : TextPainterBase
{
    /// <summary>
    /// Assigned only in BeginExport and read in Paint, so it stays null until BeginExport runs.
    /// </summary>
    private CadRasterImage2 sourceImage;

    private ZenviNor.ImageOptions.RasterizationQualityValue rasterizationQuality;

    protected override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923696765);
    }

    protected override bool CanExportDirectly(CadRasterImage2 image, ImageBase options)
    {
        // ExportDirectly converts the image with `as`, so it depends on this check to receive a
        // CachedImage and not null.
        return image is CachedImage;
    }

    protected override bool IsMergedExport()
    {
        return true;
    }

    protected override void ExportDirectly(CadRasterImage2 image, global::System.IO.Stream stream, ImageBase options, ZenviNor.Rectangle bounds)
    {
        MessageBus.Publish(ResourceStrings2.GetString(-923696759), LogLevel.Info);
        global::System.IO.Stream output = stream;
        string tempPath = string.Empty;
        bool compress = false;
        // An enabled toggle sends the data to a randomly named temporary file, and the compress
        // flag marks that this file must then be compressed into the caller's stream.
        if (((IToggle)options).GetEnabled())
        {
            tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            compress = true;
            output = new global::System.IO.FileStream(tempPath, FileMode.Create);
        }

        try
        {
            MessageBus.Publish(ResourceStrings2.GetString(-923696759), LogLevel.Info);
            CachedImage cached = image as CachedImage;
            // The `as` conversion yields null when options is not an ObjectSceneState, and that
            // null is passed on to WriteCachedStream.
            ObjectSceneState state = options as ObjectSceneState;
            CachedImage.WriteCachedStream(output, cached, state, bounds);
            if (compress)
            {
                // Rewinds the temporary file so Compress reads everything that was just written,
                // starting from the first byte.
                output.Position = 0;
                StreamCompression.Compress(output, stream, ResourceStrings2.GetString(-923351470));
            }
        }
        finally
        {
            try
            {
                // output differs from stream only when a temporary file was created, so the
                // caller's stream is never disposed here. Any exception raised while closing or
                // deleting the temporary file is discarded.
                if (output != stream)
                {
                    output.Dispose();
                    File.Delete(tempPath);
                }
            }
            catch
            {
            }
        }
    }

    protected override void BeginExport(CadRasterImage2 image, global::System.IO.Stream stream, ImageBase options, ImageExporter4.PageInfo page, ZenviNor.Rectangle bounds, bool merged)
    {
        sourceImage = image;
    }

    protected override void Paint(ImageExporter4.PageInfo page, ToleranceValue tolerance, global::System.IO.Stream stream, ImageBase options, ZenviNor.Rectangle bounds)
    {
        global::System.IO.Stream output = stream;
        string tempPath = string.Empty;
        byte[] bytes;
        bool compress = false;
        if (((IToggle)options).GetEnabled())
        {
            tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            compress = true;
            output = new global::System.IO.FileStream(tempPath, FileMode.Create);
        }

        // Takes the loader's rasterization quality and converts it through int into this enum.
        // When there is no loader, High is used.
        ZenviNor.ImageOptions.RasterizationQualityValue quality = options.GetLoader() != null
            ? (ZenviNor.ImageOptions.RasterizationQualityValue)(int)options.GetLoader().GetRasterizationQuality()
            : ZenviNor.ImageOptions.RasterizationQualityValue.High;
        try
        {
            // Uses the scene from the options as the codec when one exists. Otherwise it wraps a
            // StreamResolver built over the current output stream.
            IStringCodec codec = ((ObjectSceneState)options).GetScene() != null ? ((ObjectSceneState)options).GetScene() : TextStageFactory.Wrap(new StreamResolver(output));

            string markup = MarkupExporter.Export(tolerance, false, codec, ((ObjectSceneState)options).GetIsActive(), quality);

            bytes = System.Text.Encoding.UTF8.GetBytes(markup);
            // When RasterCheck does not support the source image, only the markup bytes are
            // written. Otherwise ImageExporter5 combines those bytes with the image and the
            // loader.
            if (!RasterCheck.IsSupported(sourceImage))
            {
                output.Write(bytes, 0, bytes.Length);
            }
            else
            {
                ImageExporter5.WriteImage(sourceImage, bytes, output, options.GetLoader());
            }

            if (compress)
            {
                output.Position = 0;
                StreamCompression.Compress(output, stream, ResourceStrings2.GetString(-923351470));
            }
        }
        finally
        {
            try
            {
                if (output != stream)
                {
                    output.Dispose();
                    File.Delete(tempPath);
                }
            }
            catch
            {
            }
        }
    }

    private sealed class StreamResolver : TextStageFactory
    {
        private readonly global::System.IO.Stream stream;

        public StreamResolver(global::System.IO.Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Sets handled to true for every input and returns href unchanged, whatever the data and
        /// kind are.
        /// </summary>
        public override string ProcessText(byte[] data, SvgImageKind kind, string href, ref bool handled)
        {
            handled = true;
            return href;
        }
    }
}
