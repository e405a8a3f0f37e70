/*
 * Writes an HTML preview of an image to a stream. The frame overload renders each frame to PNG and
 * draws them side by side into one horizontal strip, encodes the strip as a PNG data URI, and
 * fills the placeholders of an animation CSS template. The stream overload embeds the given
 * content directly as a GIF data URI in a no-script template, with no rendering.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System.IO;
using GalnoRas.Viewer.Drawing;

internal static class ImagePreviewWriter2
{
    public static void WriteImagePreview(Stream stream, int height, int width, Image[] frames)
    {
        WriteImagePreview(stream, height, width, frames, null);
    }
    public static void WriteImagePreview(Stream stream, int height, int width, Image[] frames, VectorRasterizationOptions vectorRasterizationOptions)
    {
        string base64Data = string.Empty;

        // The strip is frames.Length frames wide; for example, 3 frames of width 100 give a
        // 300-pixel strip, with frame i drawn at x = i * 100.
        using (var overallGraphics = ImageWrapper3.Create(width * frames.Length, height))
        {
            var index = 0;
            foreach (var frame in frames)
            {
                using (var stm = new MemoryStream())
                {
                    var options = new PngOptions();
                    if (vectorRasterizationOptions != null)
                    {
                        options.VectorRasterizationOptions = vectorRasterizationOptions;
                    }
                    frame.Save(stm, options);
                    // Rewinds the stream so FromStream reads the PNG that Save just wrote.
                    stm.Position = 0;

                    using (var frameGraphics = ImageWrapper3.FromStream(stm))
                    {
                        overallGraphics.DrawImage(frameGraphics, index * width, 0);
                    }
                }
                index++;
            }

            using (var m = new MemoryStream())
            {
                overallGraphics.SaveFormatted(m, Image2DFormat.Png);
                m.Position = 0;
                base64Data = ImageDataUris.StreamToDataUri(m, "png");
            }
        }

        var template = AnimatedImageHtmlResources.GetGeneralHtmlTemplate();
        // The CSS template receives the data URI, frame size, frame count and total strip width,
        // then becomes one format argument alongside the HTML template.
        var htmlContent = string.Format(template, AnimatedImageHtmlResources.GetCssTemplate().Replace("%ANIMATED_DATA%", base64Data).Replace("%IMAGE_WIDTH%", width.ToString()).Replace("%IMAGE_HEIGHT%", height.ToString()).Replace("%IMAGE_FRAMES_COUNT%", frames.Length.ToString()).Replace("%END_WIDTH%", (frames.Length * width).ToString()), AnimatedImageHtmlResources.GetHtmlTemplate());
        StreamHelpers2.WriteText(htmlContent, stream, null);
    }
    /// <summary>
    /// Only the size and the data URI are substituted; the content stream is passed to
    /// StreamToDataUri as is.
    /// </summary>
    public static void WriteImagePreview(Stream stream, int height, int width, Stream content)
    {
        var base64Data = ImageDataUris.StreamToDataUri(content, "gif");

        StreamHelpers2.WriteText(string.Format(AnimatedImageHtmlResources.GetNoScriptGeneralHtmlTemplate(), AnimatedImageHtmlResources.GetNoScriptCssTemplate().Replace("%IMAGE_WIDTH%", width.ToString()).Replace("%IMAGE_HEIGHT%", height.ToString()), AnimatedImageHtmlResources.GetNoScriptHtmlTemplate().Replace("%IMAGE_SRC%", base64Data)), stream, null);
    }
}
