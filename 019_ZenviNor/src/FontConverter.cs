/// <summary>
/// Converts a point-sized font spec into an ImageDescriptor: name, size truncated to an integer
/// (10.5 becomes 10), 700 for bold and 400 otherwise, one-byte 0/1 flags for italic, underline and
/// strikeout, and the rendering value as a byte. Any unit other than points raises
/// ArgumentOutOfRangeException.
/// </summary>
internal static class FontConverter
{
    public static ImageDescriptor ToFontInfo(FontSpec font)
    {
        if (font.GetUnit() != GraphicsUnit.Point)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923685808), ResourceStrings2.GetString(-923685851));
        }
        ImageDescriptor descriptor = new ImageDescriptor();
        descriptor.SetSignature(font.GetName());
        descriptor.SetResolution((int)font.GetSize());
        descriptor.SetPalette((ImageKind)(((font.GetFontStyle() & FontStyles.Bold) == FontStyles.Bold) ? 700 : 400));
        descriptor.SetColorType((byte)(((font.GetFontStyle() & FontStyles.Italic) == FontStyles.Italic) ? 1 : 0));
        descriptor.SetBitDepth((byte)(((font.GetFontStyle() & FontStyles.Underline) == FontStyles.Underline) ? 1 : 0));
        descriptor.SetCompression((byte)(((font.GetFontStyle() & FontStyles.Strikeout) == FontStyles.Strikeout) ? 1 : 0));
        descriptor.SetColormap((FontCharset2)(byte)font.GetRendering());
        return descriptor;
    }
}
