/// <summary>
/// Extracts one byte from each packed int into the destination, advancing both indexes. Channel 0
/// takes bits 16–23, 1 bits 8–15, 2 bits 0–7 and 3 bits 24–31, e.g. 0x11223344 on channel 0 gives
/// 0x22; other channels write nothing.
/// </summary>
internal sealed class DefaultPalette : IBlockReader
{
    public void ReadBlock(int channel, int[] source, long sourceIndex, long count, ChunkedByteArray destination, long destinationIndex, long destinationLength)
    {
        int shift;
        switch (channel)
        {
            case 0:
                shift = 16;
                break;
            case 1:
                shift = 8;
                break;
            case 2:
                shift = 0;
                break;
            case 3:
                shift = 24;
                break;
            default:
                return;
        }

        for (long i = 0; i < count; i++)
        {
            int value = source[sourceIndex++];
            destination[destinationIndex++] = (byte)(value >> shift);
        }
    }
}
