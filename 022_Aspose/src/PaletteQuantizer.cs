using Aspose.PSD;
using System;

/// <summary>
/// Provides tools for converting colors to blocks that contain the nearest color
/// </summary>
internal sealed class PaletteQuantizer : IBlockReader
{
    private readonly IColorPalette _palette;
    private readonly CachedColorPalette _colorFinder;

    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteQuantizer"/> class
    /// </summary>
    /// <param name="palette">Palette to use for color conversion</param>
    internal PaletteQuantizer(IColorPalette palette)
    {
        if (palette == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109606847));
        }

        this._palette = palette;
        this._colorFinder = new CachedColorPalette(palette);
    }

    /// <summary>
    /// Converts pixel block from the specified array to the pixel block which contain the nearest color
    /// for each color in source
    /// </summary>
    /// <param name="verticalLine">The index of processing line of image</param>
    /// <param name="sourceData">The array of ARGB values</param>
    /// <param name="sourceStartIndex">The index in the sourceData array to read from</param>
    /// <param name="length">The length of the block to process</param>
    /// <param name="destinationData">The array to write the resulting block</param>
    /// <param name="destinationStartIndex">The index in the destinationData array to write to</param>
    /// <param name="destinationLength">Not used.</param>
    public void ReadBlock(int verticalLine, int[] sourceData, long sourceStartIndex, long length, ChunkedByteArray destinationData, long destinationStartIndex, long destinationLength)
    {
        for (int i = 0; i < length; i++)
        {
            byte nearestIndex = (byte)this._colorFinder.GetNearestColorIndex(sourceData[sourceStartIndex++]);
            destinationData[destinationStartIndex++] = nearestIndex;
        }
    }
}
