/// <summary>
/// Applies alpha values to the colors of a palette.
/// </summary>
internal static class AlphaApplier
{
    public static ColorProfile2 ApplyAlpha(ColorProfile2 palette, byte[] alpha)
    {
        // Entries are edited in place, so the source palette's array changes too if Entries
        // returns it directly.
        int[] colors = palette.Entries();
        // Entries with no matching alpha byte keep their original alpha; extra alpha bytes are
        // ignored.
        int count = System.Math.Min(alpha.Length, colors.Length);
        for (int i = 0; i < count; i++)
        {
            colors[i] = (alpha[i] << 24) | (colors[i] & 0xFFFFFF);
        }

        return new ArrayPalette(colors);
    }
}
