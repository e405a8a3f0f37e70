/// <summary>
/// Class representing extension methods for font specifications.
/// </summary>
internal static class ImageHelpers
{
    /// <summary>
    /// Gets <see cref="TextFont"/> if defined.
    /// </summary>
    /// <param name="font"><see cref="FontSpec"/> to create the font from.</param>
    public static TextFont ToRasterImage(FontSpec font)
    {
        // A null spec gives a null font, and the unit is taken from the spec itself.
        TextFont container = null;
        if (font != null)
        {
            container = ToRasterImage(font, (UnitKind)font.GetUnit());
        }

        return container;
    }

    /// <summary>
    /// An unknown name, size or style makes the TextFont constructor throw ArgumentException; a
    /// preset font is returned then instead of failing.
    /// </summary>
    public static TextFont ToRasterImage(this FontSpec font, UnitKind unit)
    {
        TextFont textFont = null;
        if (font != null)
        {
            try
            {
                textFont = new TextFont(font.GetName(), font.GetSize(), (FontStyle3)font.GetFontStyle(), unit, (byte)font.GetRendering());
            }
            catch (System.ArgumentException)
            {
                textFont = FontPresets.CreateWideFont();
            }
        }

        return textFont;
    }

    /// <summary>
    /// Helper for obtaining the scaled height of a <see cref="FontSpec"/>.
    /// </summary>
    /// <param name="font"><see cref="FontSpec"/> to obtain size of.</param>
    /// <returns>height scaled by descent over advance.</returns>
    internal static float GetPhysicalScale(this FontSpec font)
    {
        // The temporary font is disposed after measuring. A null spec gives a null font, which
        // makes this throw.
        using (TextFont textFont = ToRasterImage(font))
        {
            FontFace face = textFont.GetFamily();
            float advance = face.GetAdvanceFor(textFont.GetStyle());
            float descent = face.GetDescentFor(textFont.GetStyle());
            // The pixel height is scaled by the ratio of descent to advance; a height of 20 with
            // descent 400 and advance 2000 gives 4.
            return textFont.GetHeightInPixels() * descent / advance;
        }
    }

    internal static float GetRasterScale(this FontSpec font)
    {
        float result;
        using (TextFont textFont = ToRasterImage(font))
        {
            result = textFont.GetHeightInPixels();
        }

        return result;
    }
}
