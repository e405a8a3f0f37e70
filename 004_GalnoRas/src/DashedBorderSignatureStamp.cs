/*
 * Decodes a signature image from a stream, converts it to 32-bit ARGB, draws a dashed border along
 * its edges with the pen settings from the sign options, and writes the result as PNG into a new
 * memory stream. When the options give no border, or the border is not visible, the image is not
 * read and null is returned.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GalnoRas.Signature.Options;

/// <summary>
/// Draws a dashed border around a signature image
/// </summary>
internal sealed class DashedBorderSignatureStamp : IStreamDecorator
{
    /// <summary>
    /// Draw border on image
    /// </summary>
    /// <param name="signOptions">Sign options</param>
    /// <param name="stream">Image stream</param>
    /// <returns>Returns image signed with border</returns>
    public Stream DrawBorder(SignOptions signOptions, Stream stream)
    {
        // Stays null unless a visible border is drawn, so callers must handle a null result.
        Stream output = null;
        LineStyle2 bs = signOptions.GetBorder();
        if (bs != null)
        {
            if (bs.IsVisible())
            {
                output = new MemoryStream();

                using (var image = TransparentSignatureRenderer.ConvertToArgb32(Image.FromStream(stream)))
                {
                    using (var graphics = Graphics.FromImage(image))
                    {
                        using (var borderPen = new Pen(bs.Color(), bs.Width()))
                        {
                            borderPen.DashPattern = bs.DashPattern();
                            // The points come in pairs, and each pair (i, i+1) is one edge
                            // segment, which is why the loop steps by two.
                            var points = StampLayout2.CreateBorderPoints(image.Width, image.Height, bs.Width());
                            for (int i = 0; i < points.Length; i += 2)
                            {
                                graphics.DrawLine(borderPen, points[i], points[i + 1]);
                            }
                        }
                        graphics.Save();
                    }
                    image.Save(output, ImageFormat.Png);
                }
            }
        }
        return output;
    }
}
