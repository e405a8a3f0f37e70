/// <summary>
/// Unpacks big-endian 32-bit samples into one channel of packed integer pixels, OR-ing each scaled
/// byte into place at that channel's shift.
/// </summary>
[StringValue]
internal sealed class BitChannelUnpacker : PixelPacker, IPixelWriter
{
    public void CopyPixels(int channel, int[] destination, int destinationIndex, int count, byte[] source, int sourceIndex, int sourceLength)
    {
        if (channel >= 0 && channel < PixelPacker.atit.Length)
        {
            int shift = PixelPacker.atit[channel];
            for (int i = 0; i < count; i++)
            {
                // Adding 0.5 before the byte cast rounds to the nearest value; a channel outside
                // the shift table writes nothing.
                byte value = (byte)(BigEndianConverter.ReadUInt32BigEndian(source, sourceIndex) / 16843009.0 + 0.5);
                destination[destinationIndex++] |= value << shift;
                sourceIndex += 4;
            }
        }
    }
}
