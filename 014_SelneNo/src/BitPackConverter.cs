/// <summary>
/// Packs integer values into bytes by shifting them.
/// </summary>
[Label]
internal sealed class BitPackConverter : ColorPalette2
{
    public BitPackConverter()
    {
    }

    /// <summary>
    /// Writes each source value shifted by the shift selected with the given index.
    /// </summary>
    /// <param name="shiftIndex">Index of the shift.</param>
    /// <param name="source">Source values.</param>
    /// <param name="sourceIndex">Index of the first source value.</param>
    /// <param name="count">Number of values.</param>
    /// <param name="destination">Destination bytes.</param>
    /// <param name="destinationIndex">Index of the first destination byte.</param>
    /// <param name="reserved">Not used.</param>
    public void PackBits(int shiftIndex, int[] source, int sourceIndex, int count, byte[] destination, int destinationIndex, int reserved)
    {
        // The shift comes from a lookup table; only the low byte of each shifted value is kept.
        int shift = chd.akij[shiftIndex];
        for (int i = 0; i < count; i++)
        {
            int value = source[sourceIndex++];
            destination[destinationIndex++] = (byte)(value >> shift);
        }
    }
}
