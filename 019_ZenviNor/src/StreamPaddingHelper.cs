/*
 * Rounds sizes up to multiples of 4 and writes zero padding up to that boundary.
 */
using ZenviNor;

[StringValue]
internal sealed class StreamPaddingHelper
{
    public static int Align(int value)
    {
        if (value % 4 != 0)
        {
            // For example, 10 has remainder 2, so 2 is added to give 12.
            value += 4 - value % 4;
        }
        return value;
    }

    public static long Align(long value)
    {
        if (value % 4 != 0)
        {
            value += 4 - value % 4;
        }
        return value;
    }

    public static void PadStream(StreamContainer container, long start)
    {
        // Alignment is measured from start, not from the stream's origin. Being 6 bytes past start
        // writes 2 zero bytes.
        if ((container.Position - start) % 4L != 0L)
        {
            container.Write(new byte[4L - (container.Position - start) % 4L]);
        }
    }

    internal static short GetPaddingLength(long value)
    {
        // Returns only the gap to the next multiple of 4, so 10 gives 2 and 12 gives 0.
        long remainder = value % 4;
        if (remainder != 0L)
        {
            return (short)(4 - remainder);
        }
        return 0;
    }
}
