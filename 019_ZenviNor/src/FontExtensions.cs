/*
 * Builds a font from a descriptor. The name is the trimmed signature, or empty if the signature is
 * null, and the size is the absolute resolution (-12 gives 12). A palette of 700 or more adds
 * bold, and positive color type, bit depth and compression add italic, underline and strikeout.
 */
using System;

internal static class FontExtensions
{
    public static TextFont2 ToFont(this ImageDescriptor descriptor)
    {
        string name = descriptor.GetSignature() != null ? descriptor.GetSignature().Trim() : string.Empty;
        float size = Math.Abs(descriptor.GetResolution());
        FontStyle3 style = FontStyle3.Regular;
        if ((int)descriptor.GetPalette() >= 700)
            style |= FontStyle3.Bold;
        if (descriptor.GetColorType() > 0)
            style |= FontStyle3.Italic;
        if (descriptor.GetBitDepth() > 0)
            style |= FontStyle3.Underline;
        if (descriptor.GetCompression() > 0)
            style |= FontStyle3.Strikeout;
        return FontRegistry2.GetInstance().CreateFont(name, size, style);
    }
}
