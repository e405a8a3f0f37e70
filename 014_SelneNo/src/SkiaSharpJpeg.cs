/*
 * Loads DJVU images and wraps two rendering steps in debug tracing. DjvuImageLoader passes a
 * container's stream and the load options to a DjvuImage. RenderingHelper.RenderPage renders an
 * SVG element to a PaperSettings at a given size, and ApplyRasterization draws such settings onto
 * a raster image through VectorRasterizer3.
 */
using System.Drawing;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Implements SelneNo.IImageLoader for the DJVU format via the DjvuImage class.
/// </summary>
internal sealed class DjvuImageLoader : IImageLoader
{
    /// <summary>
    /// The loader receives the container's inner Stream, not the container itself.
    /// </summary>
    public Image Load(StreamContainer stream, LoadOptions options)
        => new SelneNo.FileFormats.Djvu.DjvuImage(stream.Stream, options);
}

internal static class RenderingHelper
{
    public static PaperSettings RenderPage(SvgElement3 element, int targetW, int targetH)
    {
        TraceHub.TraceInfo(StringDecoder.DecodeString(312819848), LogLevel.Debug);
        // The renderer is disposed when this block ends, after the result and any trace dump have
        // been produced.
        using (var renderer = new SvgDocumentRenderer())
        {
            TraceHub.TraceWarning(StringDecoder.DecodeString(312819872), LogLevel.Debug);
            TraceHub.TraceWarning(StringDecoder.DecodeString(312819801), LogLevel.Debug);
            PaperSettings result = renderer.Render(element, new Size(targetW, targetH));
            TraceHub.TraceWarning(StringDecoder.DecodeString(312819825), LogLevel.Debug);
            TraceHub.TraceWarning(StringDecoder.DecodeString(312819872), LogLevel.Debug);
            TraceHub.TraceWarning(string.Empty, LogLevel.Debug);
            // Without debug tracing the result returns right after rendering, which skips the
            // serialization below.
            if (!TraceHub.IsTraceEnabled(LogLevel.Debug))
            {
                return result;
            }

            TraceHub.TraceWarning(StringDecoder.DecodeString(312819755), LogLevel.Debug);
            // The rendered settings are serialized into memory, and their full text is written to
            // the trace so the render output can be inspected.
            var serializer = new ImageSerializer2();
            using (var stream = new MemoryStream())
            {
                serializer.Save(stream, result);
                // Rewinding to the start lets ReadToEnd read everything Save wrote, whatever
                // position Save left the stream at.
                stream.Position = 0L;
                using (var reader = new StreamReader(stream))
                {
                    TraceHub.TraceWarning(reader.ReadToEnd(), LogLevel.Debug);
                }
            }

            TraceHub.TraceWarning(StringDecoder.DecodeString(312819872), LogLevel.Debug);
            return result;
        }
    }

    public static void ApplyRasterization(PaperSettings settings, RasterImage img, VectorRasterizationOptions options)
    {
        TraceHub.TraceInfo(StringDecoder.DecodeString(312819763), LogLevel.Debug);
        TraceHub.TraceWarning(StringDecoder.DecodeString(312819872), LogLevel.Debug);
        TraceHub.TraceWarning(StringDecoder.DecodeString(312820733), LogLevel.Debug);
        // Everything around this call only writes trace entries at debug level.
        VectorRasterizer3.RasterizeToImage(settings, img, options);
        TraceHub.TraceWarning(StringDecoder.DecodeString(312819825), LogLevel.Debug);
        TraceHub.TraceWarning(StringDecoder.DecodeString(312819872), LogLevel.Debug);
        TraceHub.TraceWarning(string.Empty, LogLevel.Debug);
        TraceHub.TraceInfo(StringDecoder.DecodeString(312820624), LogLevel.Debug);
    }
}
