namespace SelneNo
{
    /// <summary>
    /// A color palette: its entries, as colors and as 32-bit ARGB values, and the entry nearest to a color.
    /// </summary>
    public interface IColorPalette
    {
        int EntriesCount { get; }

        int[] Argb32Entries { get; }

        Color[] Entries { get; }

        bool IsCompactPalette { get; }

        int GetNearestColorIndex(int argb32Color);

        int GetNearestColorIndex(Color color);

        int GetArgb32Color(int index);

        Color GetColor(int index);
    }
}
