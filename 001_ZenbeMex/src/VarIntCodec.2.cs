internal static class VarIntCodec
{
    /// <summary>
    /// Emits 7-bit groups most significant first; only the final byte carries the high bit, which
    /// marks the end. For 300: groups 44 and 2 are written as 0x02, 0xAC.
    /// </summary>
    public static byte[] Encode(int i)
    {
        // Segment has only 7 bits for value
        ByteBuffer y = new ByteBuffer();
        // The do loop makes zero encode as one byte, 0x80. A negative input also yields one byte,
        // because the loop stops once i is not positive.
        do
        {
            // Write value in packets by 7 bits plus one zero bit
            y.Append((byte)(i & 127));
            i >>= 7;
        }
        while (i > 0);

        // Higher bit is used to indicate the end
        y[0] |= 128;
        // Groups are collected least significant first, so the terminator set on y[0] ends up on
        // the last byte after the reversal.
        y.Reverse();

        return y.ToArray();
    }

    /// <summary>
    /// Reads the order Encode writes: the running value shifts left 7 bits before each further byte
    /// and stops at the byte whose high bit is set. If the stream ends before such a byte, whatever
    /// has been accumulated is returned.
    /// </summary>
    public static long DecodeFromStream(EndianBinaryReader ui)
    {
        long num = 0;
        while (ui.BaseStream.Position < ui.BaseStream.Length)
        {
            byte b = ui.ReadUInt8();
            num += b & 127;
            if (0 != (b & 128))
            {
                break;
            }
            num <<= 7;
        }
        return num;
    }


    /// <summary>
    /// Reads backwards from index towards 0, so the byte at index holds the lowest 7 bits. It stops
    /// at the first byte with the high bit set, or after buffer[0].
    /// </summary>
    public static long DecodeFromBuffer(byte[] buffer, int index)
    {
        long x = 0;
        int i = 0;
        while (index >= 0)
        {
            // The shift is done in int arithmetic, so groups from the fifth one onward overflow
            // before the value is widened to long.
            x += (buffer[index] & 127) << 7 * i;
            if ((128 & buffer[index]) != 0)
            {
                break;
            }
            i++;
            index--;
        }
        return x;
    }
}
