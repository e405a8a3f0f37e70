/*
 * Gathers drawing and text helpers. GetImageSize and ToBitmap size and rasterise images with
 * System.Drawing. The text and glyph methods get fonts from the FontCatalog2 provider and measure
 * them with TextMeasurer4, and the remaining methods copy or convert drawing structs. Every method
 * is static and the class holds no fields.
 */
using System;

internal sealed class ImageTextHelper
{
    /// <summary>
    /// Returns width and height in pixels at the given dpi. Flag 4096 is ImageFlags.HasRealDpi.
    /// Only when it is set, and DateConverter3.HasInvalidResolution does not reject the image, does
    /// the stored resolution replace 96. A 200 pixel wide image stored at 300 dpi, requested at 96,
    /// gives 200 * 96 / 300 + 0.5 = 64.5, truncated to 64.
    /// </summary>
    internal static int[] GetImageSize(bool scaleOnlyWithResolution, byte[] imageData, int dpi)
    {
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(imageData))
        {
            System.Drawing.Image image = System.Drawing.Image.FromStream(memoryStream);
            int[] result = new int[2];
            bool flag = (image.Flags & 4096) == 4096;
            double num = 96.0;
            double num2 = 96.0;
            if (flag && !DateConverter3.HasInvalidResolution(image))
            {
                num = (double)image.HorizontalResolution;
                num2 = (double)image.VerticalResolution;
            }
            // With scaleOnlyWithResolution, an image with no stored resolution keeps its pixel
            // size. Otherwise it is scaled from 96, so 200 pixels at dpi 120 become 250.
            if (scaleOnlyWithResolution)
            {
                if (flag)
                {
                    result[0] = (int)((double)image.Width * (double)dpi / num + 0.5);
                    result[1] = (int)((double)image.Height * (double)dpi / num2 + 0.5);
                }
                else
                {
                    result[0] = image.Width;
                    result[1] = image.Height;
                }
            }
            else
            {
                result[0] = (int)((double)image.Width * (double)dpi / num + 0.5);
                result[1] = (int)((double)image.Height * (double)dpi / num2 + 0.5);
            }
            // The image is disposed before the using block closes the stream it was read from,
            // because Image.FromStream needs that stream while the image is alive.
            image.Dispose();
            return result;
        }
    }

    internal static System.Drawing.Bitmap ToBitmap(System.Drawing.Image image, int width, int height)
    {
        System.Drawing.Bitmap result = null;
        // Metafiles are rasterised at four times their size per 100 dpi, ignoring width and
        // height. Each axis uses its own dpi.
        float num = 4f;
        if (image is System.Drawing.Imaging.Metafile)
        {
            System.Drawing.Imaging.Metafile metafile = (System.Drawing.Imaging.Metafile)image;
            System.Drawing.Imaging.MetafileHeader metafileHeader = metafile.GetMetafileHeader();
            // A metafile 500 units wide with a DpiX of 96 gives 4 * 500 / 96 * 100 = 2083.3,
            // rounded to 2083; exact halves round to the even neighbour.
            int num2 = (int)Math.Round((double)(num * (float)metafile.Width / metafileHeader.DpiX * 100f), 0, MidpointRounding.ToEven);
            int num3 = (int)Math.Round((double)(num * (float)metafile.Height / metafileHeader.DpiY * 100f), 0, MidpointRounding.ToEven);
            result = new System.Drawing.Bitmap(image, num2, num3);
        }
        else
        {
            // Other images are drawn at exactly width by height, stretching them if the aspect
            // ratio differs.
            result = new System.Drawing.Bitmap(image, width, height);
        }
        return result;
    }

    internal static System.Drawing.RectangleF GetPathBounds(System.Drawing.Drawing2D.GraphicsPath path)
    {
        System.Drawing.Drawing2D.GraphicsPath graphicsPath = path;
        return graphicsPath.GetBounds();
    }

    internal static float[] GetMatrixElements(System.Drawing.Drawing2D.Matrix matrix)
    {
        System.Drawing.Drawing2D.Matrix source = matrix;
        return source.Elements;
    }

    internal static System.Drawing.Size CopySize(System.Drawing.Size size)
    {
        return new System.Drawing.Size(size.Width, size.Height);
    }

    internal static System.Drawing.SizeF CopySizeF(System.Drawing.SizeF size)
    {
        return new System.Drawing.SizeF(size.Width, size.Height);
    }

    internal static System.Drawing.RectangleF CopyRectangleF(System.Drawing.RectangleF rect)
    {
        return new System.Drawing.RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
    }

    internal static System.Drawing.Rectangle CopyRectangle(System.Drawing.Rectangle rect)
    {
        return new System.Drawing.Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
    }

    /// <summary>
    /// Rectangle and Size convert implicitly to their float forms on return.
    /// </summary>
    internal static System.Drawing.RectangleF ToRectangleF(System.Drawing.Rectangle rect)
    {
        System.Drawing.Rectangle rectangle = rect;
        return rectangle;
    }

    internal static System.Drawing.SizeF ToSizeF(System.Drawing.Size size)
    {
        System.Drawing.Size source = size;
        return source;
    }

    internal static TextMeasurer4 CreateFont(string fontName, System.Drawing.FontStyle style)
    {
        FontProvider provider = FontCatalog2.GetProvider();
        return provider.GetFontByName(fontName, style, false);
    }

    internal static int GetTextWidthInFont(string text, TextMeasurer4 font, float size)
    {
        return font.MeasureTextAdvance(text, size);
    }

    /// <summary>
    /// With inPoints, the GetTextWidth result is scaled by the current dpi over 72, so 36 at 96 dpi
    /// gives 48. Otherwise the MeasureTextAdvance result is returned as it is.
    /// </summary>
    internal static double GetTextLength(string text, TextMeasurer4 font, float size, bool inPoints)
    {
        bool flag = inPoints;
        if (flag)
        {
            return font.GetTextWidth(text, size) * (double)DpiHelper.GetDpi() / 72.0;
        }
        return (double)font.MeasureTextAdvance(text, size);
    }

    internal static int GetTextWidthByName(string text, string fontName, float size, System.Drawing.FontStyle style)
    {
        FontProvider provider = FontCatalog2.GetProvider();
        TextMeasurer4 font = provider.GetFontByName(fontName, style, false);
        return font.MeasureTextAdvance(text, size);
    }

    internal static int GetTextHeight(string fontName, float size, System.Drawing.FontStyle style)
    {
        return TextMeasurer4.MeasureString(fontName, size, StringPool.Lookup(-187699752), style).Height;
    }

    internal static float GetCharWidth(char c, TextMeasurer4 font, int size)
    {
        return font.GetGlyphBearing((int)c, (float)size);
    }

    /// <summary>
    /// Unlike GetTextLength, the inPoints branch here returns GetGlyphWidthInPoints with no dpi
    /// scaling.
    /// </summary>
    internal static double GetCharLength(char c, TextMeasurer4 font, float size, bool inPoints)
    {
        bool flag = inPoints;
        if (flag)
        {
            return font.GetGlyphWidthInPoints((int)c, size);
        }
        return (double)font.GetGlyphBearing((int)c, size);
    }

    internal static float GetCharWidthByName(char c, string fontName, int size, System.Drawing.FontStyle style)
    {
        FontProvider provider = FontCatalog2.GetProvider();
        TextMeasurer4 font = provider.GetFontByName(fontName, style, false);
        return font.GetGlyphBearing((int)c, (float)size);
    }

    /// <summary>
    /// Returns the height of the measured sample string and the widest digit rounded to the nearest
    /// integer, so 7.6 becomes 8. Both starting values, 17 and 0, are overwritten.
    /// </summary>
    internal static int[] GetTextBox(string fontName, double size, System.Drawing.FontStyle style)
    {
        System.Drawing.Size textSize;
        int[] array = new int[]
        {
            17,
            0
        };
        textSize = TextMeasurer4.MeasureString(fontName, (float)size, StringPool.Lookup(-187699752), style);
        array[0] = textSize.Height;
        array[1] = (int)(GetMaxDigitWidth(fontName, size, style) + 0.5);
        return array;
    }

    /// <summary>
    /// Codes 48 to 57 are the digits 0 to 9. Starting at −1 lets the first glyph value replace the
    /// result, and −1 is returned only if every value is below it.
    /// </summary>
    internal static float GetMaxDigitWidth(string fontName, double size, System.Drawing.FontStyle style)
    {
        float result = -1f;
        TextMeasurer4 font = FontCatalog2.GetProvider().GetFontByName(fontName, style, false);
        for (int i = 0; i < 10; i++)
        {
            float num = font.GetGlyphBearing(48 + i, (float)size);
            if (num > result)
            {
                result = num;
            }
        }
        return result;
    }

    internal static IByteStore CreateDefault(string name)
    {
        return new TextSource();
    }

    internal static void ClearGraphics(System.Drawing.Graphics graphics)
    {
    }
}
