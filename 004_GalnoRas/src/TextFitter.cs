/*
 * Finds the largest bold Arial pixel size, stepping in 0.1 increments, at which a text's measured
 * width stays below a given width.
 */
using System;
using System.Drawing;

internal sealed class TextFitter
{
    /// <summary>
    /// Measures on a bitmap of the given size, starting at 0.1 px and growing until the width
    /// reaches imgWidth. It then returns the last size that stayed under that width, with its width
    /// and height truncated. Only width is compared; imgHeight just sizes the bitmap. If even 0.1
    /// px is too wide, FontFit.Empty is returned. Because of repeated float addition, the sizes
    /// drift slightly from exact tenths.
    /// </summary>
    internal static FontFit FindFittingFont(string text, int imgWidth, int imgHeight)
    {
        if (string.IsNullOrEmpty(text))
        {
            throw new ArgumentException("Text can't be null or empty string.");
        }
        using (Bitmap bitmap = new Bitmap(imgWidth, imgHeight))
        {
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                float fontSize = 0.1f;
                FontFit result = FontFit.Empty;
                while (true)
                {
                    using (Font font = new Font("Arial", fontSize, FontStyle.Bold, GraphicsUnit.Pixel))
                    {
                        SizeF sizeF = graphics.MeasureString(text, font);
                        if (!(sizeF.Width < imgWidth))
                        {
                            return result;
                        }
                        result = new FontFit((int)sizeF.Width, (int)sizeF.Height, fontSize);
                        fontSize += 0.1f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Result of the search: the measured width and height truncated to whole pixels, and the font
    /// size that produced them. Empty is all zero.
    /// </summary>
    internal struct FontFit
    {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly int width;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly int height;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly float fontSize;

        public FontFit(int width, int height, float fontSize)
        {
            this.width = width;
            this.height = height;
            this.fontSize = fontSize;
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly FontFit Empty = new FontFit(0, 0, 0f);
    }
}
