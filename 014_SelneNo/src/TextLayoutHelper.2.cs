using SelneNo;

[Label]
internal sealed class TextLayoutHelper
{
    private float ascentRatio = 0.583f;
    private float descentRatio = 0.333f;
    private float lineHeightRatio = 0.583f;
    private float spaceRatio = 0.333f;
    //The scale for small caps text.
    private float capsScale = 0.7f;
    /// <summary>
    /// These characters are ignored when SplitByCase decides whether the text is blank.
    /// </summary>
    private static char[] trimChars = new char[] { '\r', '\x0003' };
    public static char[] GetTrimChars() { return trimChars; }
    /// <summary>
    /// Gets the ascent ratio.
    /// </summary>
    /// <value>The ascent ratio.</value>
    public float GetAscentRatio()
    {
        return this.ascentRatio;
    }
    /// <summary>
    /// Sets the ascent ratio.
    /// </summary>
    /// <value>The ascent ratio.</value>
    public void SetAscentRatio(float value)
    {
        this.ascentRatio = value;
    }
    /// <summary>
    /// Gets the descent ratio.
    /// </summary>
    /// <value>The descent ratio.</value>
    public float GetDescentRatio()
    {
        return this.descentRatio;
    }
    /// <summary>
    /// Sets the descent ratio.
    /// </summary>
    /// <value>The descent ratio.</value>
    public void SetDescentRatio(float value)
    {
        this.descentRatio = value;
    }
    /// <summary>
    /// Gets the line height ratio.
    /// </summary>
    /// <value>The line height ratio.</value>
    public float GetLineHeightRatio()
    {
        return this.lineHeightRatio;
    }
    /// <summary>
    /// Sets the line height ratio.
    /// </summary>
    /// <value>The line height ratio.</value>
    public void SetLineHeightRatio(float value)
    {
        this.lineHeightRatio = value;
    }
    /// <summary>
    /// Gets the space ratio.
    /// </summary>
    /// <value>The space ratio.</value>
    public float GetSpaceRatio()
    {
        return this.spaceRatio;
    }
    /// <summary>
    /// Sets the space ratio.
    /// </summary>
    /// <value>The space ratio.</value>
    public void SetSpaceRatio(float value)
    {
        this.spaceRatio = value;
    }
    /// <summary>
    /// Gets the scale for small caps text.
    /// </summary>
    /// <value>The scale for small caps text.</value>
    public float GetCapsScale()
    {
        return this.capsScale;
    }
    /// <summary>
    /// Sets the scale for small caps text.
    /// </summary>
    /// <value> The scale for small caps text.</value>
    public void SetCapsScale(float value)
    {
        this.capsScale = value;
    }
    /// <summary>
    /// Computes the scale of matrix.
    /// </summary>
    /// <param name="matrix">The transformation matrix.</param>
    /// <returns>The computed scale.</returns>
    public static float ComputeScale(double[] matrix)
    {
        if (matrix == null)
        {
            return 1f;
        }
        // Only the vertical scale is used. For matrix {2,0,0,3}, the determinant is 6 and the
        // x-scale is 2, so the result is 6/2 = 3.
        return (float)System.Math.Abs(GetScale(matrix).Y);
    }
    private static PointF GetScale(double[] matrix)
    {
        // The first four entries are read as a 2x2 linear part. The array must have at least four
        // elements.
        double num = matrix[0];
        double num2 = matrix[1];
        double num3 = matrix[2];
        double num4 = matrix[3];
        double num5 = num * num4 - num2 * num3;
        PointF result = default(PointF);
        // Scale is taken from the first column when it is not near zero (0.0001), otherwise from
        // the second. If both are near zero, it stays 0.
        if (System.Math.Abs(num) > 0.0001 || System.Math.Abs(num2) > 0.0001)
        {
            double num6 = System.Math.Sqrt(num * num + num2 * num2);
            result.X = (float)num6;
            result.Y = (float)(num5 / num6);
        }
        else if (System.Math.Abs(num3) > 0.0001 || System.Math.Abs(num4) > 0.0001)
        {
            double num7 = System.Math.Sqrt(num3 * num3 + num4 * num4);
            result.X = (float)(num5 / num7);
            result.Y = (float)num7;
        }
        double x = System.Math.Abs(result.X);
        double y = System.Math.Abs(result.Y);
        return new PointF((float)x, (float)y);
    }
    public static Rectangle GetContentBounds(RasterImage image)
    {
        ScanlineReader2 reader = new ScanlineReader2(image, 0);
        // The reader runs over the whole image before its bounds are read.
        RectangleTiler.ProcessRegion(image.Bounds, reader, null);
        int num = 0;
        int num2 = 0;
        int num3;
        int num4;
        // When no bounds are found, the whole image is returned starting at 0,0.
        if (reader.HasBounds())
        {
            num = reader.GetLastColumn();
            num2 = reader.GetLastRow();
            num3 = reader.GetPlaneEnd() - reader.GetLastColumn();
            num4 = reader.GetPlaneStart() - reader.GetLastRow();
        }
        else
        {
            num3 = image.Bounds.Width - 1;
            num4 = image.Bounds.Height - 1;
        }
        // The +1 makes the width and height inclusive of the end pixel. In the fallback case the
        // rectangle matches the size of the image.
        return new Rectangle(num, num2, num3 + 1, num4 + 1);
    }
    public static float GetItalicScale(TextRenderParams renderParams)
    {
        // Italic widens by 1.3, and bold italic by 1.3 × 1.05 = 1.365. Bold alone stays 1.
        float num = 1f;
        if (renderParams.GetFont().Italic)
        {
            num *= 1.3f;
            if (renderParams.GetFont().Bold)
            {
                num *= 1.05f;
            }
        }
        return num;
    }
    public static StringAlignment ToStringAlignment(int textAlignment)
    {
        switch(textAlignment)
        {
            // 1 maps to Far and 2 to Center. Any other value maps to Near.
            case 1:
                return StringAlignment.Far;
            case 2:
                return StringAlignment.Center;
            default:
                return StringAlignment.Near;
        }
    }
    /// <summary>
    /// Splits the text to sections of same letters (upper or lower) and set the appropriate fonts.
    /// </summary>
    /// <param name="mode">The case mode.</param>
    /// <param name="font">The font.</param>
    /// <param name="text">The text.</param>
    /// <returns>The text sections with their fonts.</returns>
    public Pair2<SelneNo.Font, string>[] SplitByCase(CaseMode mode, SelneNo.Font font, string text)
    {
        string section;
        System.Collections.Generic.List<Pair2<SelneNo.Font, string>> parts = new System.Collections.Generic.List<Pair2<SelneNo.Font, string>>();
        // Text that is blank after trimming is returned unchanged in every mode. Null text throws
        // on Trim.
        if (mode == CaseMode.Normal || string.IsNullOrEmpty(text.Trim(GetTrimChars())))
        {
            parts.Add(new Pair2<SelneNo.Font, string>(font, text));
        }
        else if (mode == CaseMode.Uppercase)
        {
            parts.Add(new Pair2<SelneNo.Font, string>(font, text.ToUpperInvariant()));
        }
        else
        {
            // Any other mode that is not Normal, Uppercase or SmallCaps produces an empty array.
            if (mode == CaseMode.SmallCaps)
            {
                // Small-caps size is rounded to a whole number. With size 10 and scale 0.7, the
                // result is 7.
                float smallSize = (float)System.Math.Round((double)(font.Size * GetCapsScale()), 0);
                SelneNo.Font smallFont = new SelneNo.Font(font.Name, smallSize, font.Style, font.Unit, font.CharacterSet);
                section = string.Empty;
                // Runs are split at each change between lowercase and non-lowercase characters.
                // Digits and spaces count as non-lowercase.
                bool lower = char.IsLower(text[0]);
                for (int i = 0; i < text.Length; i++)
                {
                    string letter = text[i].ToString();
                    bool flag = char.IsLower(letter[0]);
                    if (flag && lower)
                    {
                        section += letter;
                    }
                    else if (!flag && !lower)
                    {
                        section += letter;
                    }
                    else if (flag)
                    {
                        // A lowercase letter ends an uppercase run, which keeps the normal font.
                        // The first section can be empty, for example with text "aB".
                        parts.Add(new Pair2<SelneNo.Font, string>(font, section));
                        section = letter;
                        lower = true;
                    }
                    else
                    {
                        // An uppercase letter ends a lowercase run, which is upper-cased and drawn
                        // in the smaller font.
                        parts.Add(new Pair2<SelneNo.Font, string>(smallFont, section.ToUpperInvariant()));
                        section = letter;
                        lower = false;
                    }
                }
                // The run still open after the loop is flushed with the same font rule.
                if (lower)
                {
                    parts.Add(new Pair2<SelneNo.Font, string>(smallFont, section.ToUpperInvariant()));
                }
                else
                {
                    parts.Add(new Pair2<SelneNo.Font, string>(font, section));
                }
            }
        }
        return parts.ToArray();
    }
}
