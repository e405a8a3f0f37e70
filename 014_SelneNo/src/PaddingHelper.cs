/*
 * Rounds non-negative values up to the next multiple of 4, or reports the shortfall, and pads a
 * stream the same way relative to a start offset. For example, AlignTo4(5) is 8 and GetPadding(5)
 * is 3.
 */
using SelneNo;

/// <summary>
/// Defines <see cref="PaddingHelper" />
/// </summary>
[Tag]
internal sealed class PaddingHelper
{
    public static int AlignTo4(int value)
    {
        if (value % 4 != 0)
        {
            value += 4 - value % 4;
        }

        return value;
    }

    public static long AlignTo4(long value)
    {
        if (value % 4L != 0L)
        {
            value += 4L - value % 4L;
        }

        return value;
    }

    public static void PadStream(StreamContainer stream, long start)
    {
        if ((stream.Position - start) % 4L != 0L)
        {
            // A new byte array is zero-filled, so six bytes written since start are followed by
            // two zero bytes.
            stream.Write(new byte[4L - (stream.Position - start) % 4L]);
        }
    }

    internal static short GetPadding(long value)
    {
        long remainder = value % 4L;
        if (remainder != 0L)
        {
            return (short)(4L - remainder);
        }

        return 0;
    }
}
