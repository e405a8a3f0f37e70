/*
 * Reads values from a stream bit by bit, least significant bit first. currentByte holds the partly
 * used byte and bitPosition counts how many of its bits are spent. ReadAlignedBytes drops any
 * leftover bits and reads whole bytes straight from the stream.
 */
using System.IO;
using ZenviNor;

internal sealed class BitReader7
{
    private static readonly byte[] BitMasks;
    private readonly StreamContainer stream;
    private int currentByte;
    private int bitPosition;

    public BitReader7(StreamContainer source)
    {
        stream = source;
        // -1 means no byte is loaded, so the first ReadBits call fetches one.
        bitPosition = -1;
    }

    public int ReadAlignedBytes(byte[] buffer, int offset, int count)
    {
        AlignToByte();
        return stream.Read(buffer, offset, count);
    }

    public int ReadBits(int count)
    {
        int result = 0;
        int shift = 0;
        while (count > 0)
        {
            // A new byte is loaded when none is held or all 8 bits of the current one are spent.
            if (bitPosition < 0 || 8 <= bitPosition)
            {
                currentByte = stream.ReadByte();
                bitPosition = 0;
                if (currentByte == -1)
                {
                    throw new EndOfStreamException();
                }
            }

            int taken;
            // A request that runs past this byte takes only the bits it has left. For example,
            // with bitPosition 5 and count 6, it takes 3 bits now and 3 from the next byte.
            if (bitPosition + count - 8 > 0)
            {
                taken = 8 - bitPosition;
            }
            else
            {
                taken = count;
            }

            result |= (currentByte & BitMasks[taken - 1]) << shift;
            shift += taken;
            bitPosition += taken;
            if (bitPosition < 8)
            {
                // Shifts out the consumed bits so the next unread bit sits at bit 0.
                currentByte >>= taken;
            }

            count -= taken;
        }

        return result;
    }

    public void AlignToByte()
    {
        bitPosition = -1;
    }
}
