/*
 * Converts a point-sized font into an EMF logical font record, copying its name, size, style flags
 * and character set.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal static class EmfFontConverter2
{
    public static EmfLogFont ToEmfLogFont(Font font)
    {
        // Only point units are accepted, since the size is copied without unit conversion.
        if (font.Unit != GraphicsUnit.Point)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312939696), StringDecoder.DecodeString(312939591));
        }

        var emfLogFont = new EmfLogFont();
        emfLogFont.Facename = font.Name;
        // A negative height asks for character height; the size is truncated, so 10.7 points gives
        // -10.
        emfLogFont.Height = -(int)font.Size;
        emfLogFont.Weight = (font.Style & FontStyle.Bold) == FontStyle.Bold ? EmfLogFontWeight.FwBold : EmfLogFontWeight.FwNormal;
        emfLogFont.Italic = (font.Style & FontStyle.Italic) == FontStyle.Italic ? (byte)1 : (byte)0;
        emfLogFont.Underline = (font.Style & FontStyle.Underline) == FontStyle.Underline ? (byte)1 : (byte)0;
        emfLogFont.Strikeout = (font.Style & FontStyle.Strikeout) == FontStyle.Strikeout ? (byte)1 : (byte)0;
        emfLogFont.CharSet = (SelneNo.FileFormats.Wmf.Consts.WmfCharacterSet)(byte)font.CharacterSet;
        return emfLogFont;
    }
}
