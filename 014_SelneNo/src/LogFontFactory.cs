/*
 * Builds an EMF logical font from a font measured in points. Bold maps to FW_BOLD or FW_NORMAL,
 * italic, underline and strikeout become 0 or 1 bytes, and the character set is carried by its
 * byte value.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;

internal static class LogFontFactory
{
    public static EmfLogFont CreateLogFont(Font font)
    {
        // Only point units are accepted, because Size is copied into Height without any unit
        // conversion.
        if (font.Unit != GraphicsUnit.Point)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522681090), StringTable.GetString(1522681335));
        }

        // Height is the negated, truncated point size, so 10.5 pt gives -10; in the logical-font
        // convention a negative height selects by character height.
        return new EmfLogFont
        {
            Facename = font.Name,
            Height = -(int)font.Size,
            Weight = (font.Style & FontStyle.Bold) == FontStyle.Bold ? EmfLogFontWeight.FW_BOLD : EmfLogFontWeight.FW_NORMAL,
            Italic = (byte)((font.Style & FontStyle.Italic) == FontStyle.Italic ? 1 : 0),
            Underline = (byte)((font.Style & FontStyle.Underline) == FontStyle.Underline ? 1 : 0),
            Strikeout = (byte)((font.Style & FontStyle.Strikeout) == FontStyle.Strikeout ? 1 : 0),
            CharSet = (WmfCharacterSet)(byte)font.CharacterSet
        };
    }
}
