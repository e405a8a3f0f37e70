namespace SelneNo.Extensions
{
    /// <summary>
    /// Font extensions.
    /// </summary>
    public static class FontExtensions
    {
        /// <summary>
        /// Converts the specified Aspose's <see cref="Imaging.Font" /> to a <see cref="System.Drawing.Font" />.
        /// </summary>
        /// <param name="font">The Aspose's <see cref="Imaging.Font" />.</param>
        /// <returns>Convert Aspose's Imaging Font to GDI Font</returns>
        public static System.Drawing.Font ToGdiFont(Imaging.Font font)
        {
            System.Drawing.Font result = null;
            if (font != null)
            {
                // Uses the font's own unit; the overload below lets callers override it.
                result = ToGdiFont(font, font.Unit);
            }

            return result;
        }

        /// <summary>
        /// Converts the specified Aspose's <see cref="Imaging.Font" /> and <see cref="Imaging.GraphicsUnit" /> to a
        /// <see cref="System.Drawing.Font" />.
        /// </summary>
        /// <param name="font">The Aspose's <see cref="Imaging.Font" />.</param>
        /// <param name="fontUnit">The Aspose's <see cref="Imaging.GraphicsUnit" />.</param>
        /// <returns>A system font cooresponding to requested parameters.</returns>
        public static System.Drawing.Font ToGdiFont(Imaging.Font font, GraphicsUnit fontUnit)
        {
            System.Drawing.Font result = null;
            if (font != null)
            {
                // An ArgumentException from GDI+ gives the system default font rather than the
                // requested one, so size, style and unit are then not honoured.
                try
                {
                    // Style, unit and character set are cast straight to their GDI+ types, so
                    // their numeric values must match GDI+.
                    result = new System.Drawing.Font(font.Name, font.Size, (System.Drawing.FontStyle)font.Style, (System.Drawing.GraphicsUnit)fontUnit, (byte)font.CharacterSet);
                }
                catch (System.ArgumentException)
                {
                    // Fallback to the default font if the font style does not exist
                    return System.Drawing.SystemFonts.DefaultFont;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the ascent part of the font height.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <returns>Font ascent.</returns>
        internal static float GetAscentRatio(Imaging.Font font)
        {
            // A null font makes ToGdiFont return null, and the property access below then throws.
            using (var f = ToGdiFont(font))
            {
                var fontFamily = f.FontFamily;
                var lineSpace = fontFamily.GetLineSpacing(f.Style);
                var ascent = fontFamily.GetCellAscent(f.Style);
                // Scales line height by ascent over line spacing. Example: height 20, ascent 1638,
                // line spacing 2355 gives about 13.9.
                return (f.GetHeight() * ascent) / lineSpace;
            }
        }

        /// <summary>
        /// Returns font height.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <returns>Font Height.</returns>
        internal static float GetFontHeight(Imaging.Font font)
        {
            // The GDI+ font is disposed after use; a null font throws here.
            using (var f = ToGdiFont(font))
            {
                return f.GetHeight();
            }
        }
    }
}
