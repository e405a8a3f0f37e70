#nullable disable
using System;
using System.Drawing;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591
#if NET5_0_OR_GREATER
#else
using SelneNo.Internal;
#endif

using SelneNo.FileFormats.Emf.Emf.Objects;

internal static class EmfFontConverter
{
    public static FontSpec ToFont(EmfLogFont logFont)
    {
        var faceName = logFont.Facename != null ? logFont.Facename.Trim() : string.Empty;
        var emSize = Math.Abs(logFont.Height);
        var fontStyle = System.Drawing.FontStyle.Regular;
        if ((int)logFont.Weight >= 700)
        {
            fontStyle |= System.Drawing.FontStyle.Bold;
        }
        if (logFont.Italic > 0)
        {
            fontStyle |= System.Drawing.FontStyle.Italic;
        }
        if (logFont.Underline > 0)
        {
            fontStyle |= System.Drawing.FontStyle.Underline;
        }
        if (logFont.Strikeout > 0)
        {
            fontStyle |= System.Drawing.FontStyle.Strikeout;
        }
        var font = FontRegistry2.GetDefaultInstance().CreateFont(faceName, emSize, fontStyle);
        if (logFont.Height > 0)
        {
            font.SizePoints = (int)Math.Round(font.SizePoints * ((float)font.SizePoints / font.CellHeightPoints));
        }
        return font;
    }
}
