namespace Aspose.PSD
{
    /// <summary>
    /// The color table of an indexed image.
    /// </summary>
    public interface IColorPalette
    {
        /// <summary>
        /// Gets the number of entries.
        /// </summary>
        int EntriesCount { get; }

        /// <summary>
        /// Gets the entries as packed ARGB32 values.
        /// </summary>
        int[] Argb32Entries { get; }

        /// <summary>
        /// Gets the entries as colors.
        /// </summary>
        Color[] Entries { get; }

        /// <summary>
        /// Gets the index of the entry nearest to the ARGB32 color.
        /// </summary>
        int GetNearestColorIndex(int argb);

        /// <summary>
        /// Gets the ARGB32 value of the entry at the index.
        /// </summary>
        int GetArgb32Color(int index);
    }
}
