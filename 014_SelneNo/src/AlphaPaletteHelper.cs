/// <summary>
/// Contains <see cref="SelneNo.ColorPalette"/> extension members.
/// </summary>
internal static class AlphaPaletteHelper
{
    public static SelneNo.IColorPalette ApplyAlpha(SelneNo.IColorPalette palette, byte[] alphaData)
    {
        var entries = palette.Argb32Entries;

        for (var i = 0; i < System.Math.Min(alphaData.Length, entries.Length); i++)
        {
            // move alpha channel into high-order byte, wiping old alpha
            entries[i] = (alphaData[i] << 24) | (entries[i] & 0x00ffffff);
        }

        return new SelneNo.ColorPalette(entries);
    }
}
