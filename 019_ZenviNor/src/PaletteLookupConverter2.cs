/// <summary>
///     The YCbCr to RGB converter using lookup tables.
/// </summary>
internal sealed class PaletteLookupConverter2 : YuvToRgbConverter
{
    /// <summary>
    ///     Converts array from <c>YCbCr</c> to <c>RGB</c>
    /// </summary>
    /// <param name="data">The array with data to convert.</param>
    /// <param name="off">The initial offset of data array.</param>
    /// <param name="count">The data array count to process.</param>
    /// <param name="pixElemInRow">The count of pixels in row.</param>
    /// <param name="rows">The count of rows.</param>
    /// <param name="outData">The destination array.</param>
    /// <param name="outOff">The destination array offset.</param>
    /// <param name="rstride">The r stride.</param>
    protected override void ConvertRows(byte[] data, int off, int count, int pixElemInRow, int rows, byte[] outData, int outOff, int rstride)
    {
        int offset = pixelSource.cajx();
        byte[] lookupData = pixelSource.cajz();
        // Walks pixElemInRow by rows pixels, three bytes each; source rows step by DestStride from
        // off, destination rows by rstride from outOff.
        for (int row = 0; row < rows; row++)
        {
            int sourceRow = off + DestStride * row;
            int j = outOff + row * rstride;
            for (int x = 0; x < pixElemInRow; x++)
            {
                int i = sourceRow + x * 3;
                int fst = data[i];
                int snd = data[i + 1];
                int trd = data[i + 2];
                // Each lookup adds a per-channel chroma offset to the luma byte, so the lookup
                // table must cover offset plus the largest sum.
                outData[j++] = lookupData[offset + fst + crToRed[trd]];
                // The green term adds two fixed-point contributions and shifts out 16 fraction
                // bits.
                outData[j++] = lookupData[offset + fst + IntMath2.ShiftRight(cbToGreen[snd] + crToGreen[trd], 16)];
                outData[j++] = lookupData[offset + fst + cbToBlue[snd]];
            }
        }
    }
}
