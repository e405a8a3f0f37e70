using SelneNo;

internal static class PaletteAlphaHelper
{
    /// <summary>
    /// Replaces only the alpha byte of the first values.Length entries, keeping RGB. Values past
    /// the end of the palette are ignored.
    /// </summary>
    public static IColorPalette ApplyAlphaToPalette(IColorPalette srcPalette, byte[] values)
    {
        var entries = srcPalette.Argb32Entries;

        for (int i = 0; i < System.Math.Min(values.Length, entries.Length); i++)
        {
            // Example: alpha 0x80 on 0xFF112233 gives 0x80112233.
            entries[i] = (values[i] << 24) | (entries[i] & 0xFFFFFF);
        }

        return new ColorPalette(entries);
    }
}
