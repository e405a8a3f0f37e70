/*
 * Paints a border onto an image read from a stream and returns the result as a new PNG stream.
 * ApplyDashes takes the line style from the sign options, converts the image to a bitmap, and
 * draws with a pen of that colour, width and dash pattern. The graphics and the bitmap are
 * disposed in finally blocks.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using GalnoRas.Signature.Options;

/// <summary>
/// Draws a dashed border around an image
/// </summary>
internal sealed class DashedBorderDrawer : ImageEffectBase
{
    public DashedBorderDrawer()
    {
    }

    #region Implementation
    /// <summary>
    /// Draws the border described by the sign options on the image
    /// </summary>
    /// <param name="signOptions"></param>
    /// <param name="streamIn"></param>
    /// <returns></returns>
    public Stream ApplyDashes(SignOptions signOptions, Stream streamIn)
    {
        LineStyle lineStyle;
        Stream result = null;
        lineStyle = signOptions.GetRenderData();
        // With no line style or no visible stroke, streamIn is not read and null is returned, so
        // callers must check for null.
        if (lineStyle != null && lineStyle.HasVisibleStroke())
        {
            result = new MemoryStream();
            Image borderImg;
            borderImg = ImageConverter.ToBitmap(Image.FromStream(streamIn));
            try
            {
                Graphics graphics;
                graphics = Graphics.FromImage(borderImg);
                try
                {
                    Pen pen;
                    Point[] edges;

                    pen = new Pen(lineStyle.GetColor(), (float)lineStyle.GetWidth());
                    pen.DashPattern = lineStyle.GetDashPattern();

                    // Points come in pairs, each pair one segment (edges[0]-edges[1],
                    // edges[2]-edges[3], ...); an odd count would index past the end.
                    edges = DrawingHelpers2.GetBorderPoints(borderImg.Width, borderImg.Height, lineStyle.GetWidth());
                    for (int i = 0; i < edges.Length; i += 2)
                    {
                        graphics.DrawLine(pen, edges[i], edges[i + 1]);
                    }
                    graphics.Save();
                }
                finally
                {
                    if (graphics != null)
                        ((IDisposable)graphics).Dispose();
                }
                // Saving leaves result positioned at its end, so readers need to rewind it.
                borderImg.Save(result, ImageFormat.Png);
            }
            finally
            {
                if (borderImg != null)
                    ((IDisposable)borderImg).Dispose();
            }
        }
        return result;
    }
    #endregion
}
