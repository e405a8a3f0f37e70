/*
 * Text layout helpers: adjustable bold, spacing and small-caps factors, a text scale taken from a
 * transform matrix, the ink bounds of a rendered raster, an italic width factor, an alignment
 * mapping, and splitting a string into runs by font for capitalization modes.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed class TextLayoutHelper2
{
    /// <summary>
    /// Characters trimmed before SplitByCase decides whether the text is empty.
    /// </summary>
    private static char[] trimChars = new char[] { '\r', '\u0003' };

    private float boldWidth = 0.583f;

    private float boldHeight = 0.333f;

    private float spacingX = 0.583f;

    private float spacingY = 0.333f;

    /// <summary>
    /// Factor applied to the font size for the lowercase runs in small-caps mode.
    /// </summary>
    private float smallCapsScale = 0.7f;

    public static char[] GetTrimChars()
    {
        return trimChars;
    }

    public float GetBoldWidth()
    {
        return this.boldWidth;
    }

    public void SetBoldWidth( float value )
    {
        this.boldWidth = value;
    }

    public float GetBoldHeight()
    {
        return this.boldHeight;
    }

    public void SetBoldHeight( float value )
    {
        this.boldHeight = value;
    }

    public float GetSpacingX()
    {
        return this.spacingX;
    }

    public void SetSpacingX( float value )
    {
        this.spacingX = value;
    }

    public float GetSpacingY()
    {
        return this.spacingY;
    }

    public void SetSpacingY( float value )
    {
        this.spacingY = value;
    }

    public float GetSmallCapsScale()
    {
        return this.smallCapsScale;
    }

    public void SetSmallCapsScale( float value )
    {
        this.smallCapsScale = value;
    }

    /// <summary>
    /// A null matrix means no scaling, so it returns 1; otherwise it returns the absolute vertical
    /// scale.
    /// </summary>
    public static float GetScaleFromMatrix( double[] matrix )
    {
        if (matrix == null)
            return 1;

        return Math.Abs(GetScales(matrix).Y);
    }

    /// <summary>
    /// Splits the 2x2 part of the matrix (at least four elements) into scales: the length of the
    /// first nonzero row, and the determinant divided by that length. For example, [2,0,0,3] gives
    /// len 2 and det 6, so scales 2 and 3. A rotation [0,1,-1,0] gives 1 and 1, and an
    /// all-near-zero matrix gives 0 and 0.
    /// </summary>
    private static PointF GetScales( double[] matrix )
    {
        double m11 = matrix[0];
        double m12 = matrix[1];
        double m21 = matrix[2];
        double m22 = matrix[3];

        double det = m11 * m22 - m12 * m21;

        PointF scales = default(PointF);

        const double epsilon = 0.0001;

        if (Math.Abs(m11) > epsilon || Math.Abs(m12) > epsilon)
        {
            double len = Math.Sqrt((m11 * m11) + (m12 * m12));

            scales.X = (float)len;
            scales.Y = (float)(det / len);
        }
        else if (Math.Abs(m21) > epsilon || Math.Abs(m22) > epsilon)
        {
            double len = Math.Sqrt((m21 * m21) + (m22 * m22));

            scales.X = (float)(det / len);
            scales.Y = (float)len;
        }

        return new PointF(Math.Abs(scales.X), Math.Abs(scales.Y));
    }

    /// <summary>
    /// Finds the area that the row reader marks after a tile pass over the image. Without a result,
    /// the whole image is returned.
    /// </summary>
    public static Rectangle GetTextBounds( RasterImage image )
    {
        RasterRowReader boundsFinder = new RasterRowReader(image, 0);
        TileProcessor.Process(image.Bounds, boundsFinder, null);

        int minX = 0;
        int minY = 0;
        int width;
        int height;
        if (boundsFinder.CanApply())
        {
            minX = boundsFinder.GetCurrentColumn();
            minY = boundsFinder.GetCurrentRow();
            // The end values are inclusive, hence the +1 below; for example, columns 3 to 10 give
            // width 8.
            width = boundsFinder.GetRasterColumn() - boundsFinder.GetCurrentColumn();
            height = boundsFinder.GetRasterRow() - boundsFinder.GetCurrentRow();
        }
        else
        {
            width = image.Bounds.Width - 1;
            height = image.Bounds.Height - 1;
        }
        return new Rectangle(minX, minY, width + 1, height + 1);
    }

    /// <summary>
    /// Italic text widens by 1.3, and bold italic by 1.3 × 1.05 = 1.365.
    /// </summary>
    public static float GetItalicScale( TextLabel label )
    {
        float scale = 1.0f;

        if (label.GetFont().Italic)
        {
            scale *= 1.3f;

            if (label.GetFont().Bold)
            {
                scale *= 1.05f;
            }
        }

        return scale;
    }

    /// <summary>
    /// 1 maps to Far and 2 to Center; any other value maps to Near.
    /// </summary>
    public static StringAlignment ToAlignment( int alignment )
    {
        switch (alignment)
        {
            case 1:
                return StringAlignment.Far;
            case 2:
                return StringAlignment.Center;
            default:
                return StringAlignment.Near;
        }
    }

    /// <summary>
    /// Returns runs of text paired with their fonts. None, or text that is empty after trimming,
    /// gives one unchanged run, and AllCapitals gives one uppercased run. Any other mode except
    /// SmallCapitals returns an empty array.
    /// </summary>
    public Pair<Font, string>[] SplitByCase( CapsMode capitals, Font font, string text )
    {
        List<Pair<Font, string>> fonts = new List<Pair<Font, string>>();
        if (capitals == CapsMode.None || string.IsNullOrEmpty(text.Trim(GetTrimChars())))
        {
            fonts.Add(new Pair<Font, string>(font, text));
        }
        else if (capitals == CapsMode.AllCapitals)
        {
            fonts.Add(new Pair<Font, string>(font, text.ToUpperInvariant()));
        }
        else if (capitals == CapsMode.SmallCapitals)
        {
            // Math.Round rounds halves to even: 12 × 0.7 = 8.4 becomes 8, and 15 × 0.7 = 10.5
            // becomes 10.
            float smalFontSize = (float)Math.Round(font.Size * this.GetSmallCapsScale(), 0);

            Font newFont = new Font(font.Name, smalFontSize, font.Style, font.Unit, font.CharacterSet);
            string currentString = string.Empty;
            // isCapital starts from the first character, so the first run is never empty; here it
            // means the current run is lowercase.
            bool isCapital = char.IsLower(text[0]);
            for (int index = 0; index < text.Length; index++)
            {
                string t = text[index].ToString();
                bool c = char.IsLower(t, 0);
                // Lowercase runs are uppercased and set in the smaller font, while the other
                // characters keep the original font. For example, Hello gives H in the original
                // font and ELLO in the small font.
                if (c && isCapital)
                {
                    currentString += t;
                }
                else if (!c && !isCapital)
                {
                    currentString += t;
                }
                else
                {
                    //start new substring
                    if (c)
                    {
                        fonts.Add(new Pair<Font, string>(font, currentString));

                        currentString = t;
                        isCapital = true;
                    }
                    else
                    {
                        fonts.Add(new Pair<Font, string>(newFont, currentString.ToUpperInvariant()));

                        currentString = t;
                        isCapital = false;
                    }
                }
            }

            // Flushes the last run with the font matching its case.
            if (isCapital)
            {
                fonts.Add(new Pair<Font, string>(newFont, currentString.ToUpperInvariant()));
            }
            else
            {
                fonts.Add(new Pair<Font, string>(font, currentString));
            }
        }
        return fonts.ToArray();
    }
}
