/// <summary>
/// Rounds int and long values up to the next multiple of 4, reports the 0 to 3 bytes of padding a
/// length needs, and writes zero bytes to a stream so that its length since a start offset becomes
/// a multiple of 4.
/// </summary>
[Label]
internal sealed class Alignment
{
    public static int AlignUp(int value)
    {
        if (value % 4 != 0)
        {
            // For 13, 13 % 4 is 1, so 3 is added to give 16; a value that is already a multiple of
            // 4 is returned unchanged.
            value += 4 - value % 4;
        }

        return value;
    }

    public static long AlignUp(long value)
    {
        if (value % 4L != 0L)
        {
            value += 4L - value % 4L;
        }

        return value;
    }

    public static void PadToAlignment(SelneNo.StreamContainer stream, long start)
    {
        if ((stream.Position - start) % 4L != 0L)
        {
            stream.Write(new byte[4L - (stream.Position - start) % 4L]);
        }
    }

    internal static short GetPaddingLength(long length)
    {
        long remainder = length % 4L;
        if (remainder != 0L)
        {
            return (short)(4L - remainder);
        }

        return 0;
    }
}
