using System;
using System.Collections.Generic;

/// <summary>
/// Static helpers that decode numbers and text from a raw byte buffer at a given offset; callers
/// must keep the offsets inside the buffer.
/// </summary>
internal static class ByteArrayReader2
{
    /// <summary>
    /// Converts 4 bytes of a byte array to an integer value, the high word stored first.
    /// </summary>
    /// <param name="buffer">Byte array to convert</param>
    /// <param name="start">Start index to read the integer</param>
    /// <returns></returns>
    public static long ReadUInt32(byte[] buffer, int start)
    {
        // The two 16-bit halves are each read in machine order, but the half at start is the high
        // one, so bytes 00 01 02 03 give 0x01000302 on a little-endian host.
        var lo = BitConverter.ToUInt16(buffer, start + 2);
        var hi = BitConverter.ToUInt16(buffer, start + 0);
        // hi is widened to long before the shift, so a high half of 0x8000 or more stays a positive
        // value in the long.
        return lo + ((long)hi << 16);
    }

    /// <summary>
    /// Converts 8 bytes of a byte array to a double value using a specific conversion method.
    /// </summary>
    /// <param name="buffer">Byte array to get value from</param>
    /// <param name="start">Start index of value</param>
    /// <returns></returns>
    public static double ReadDouble(byte[] buffer, int start)
    {
        uint newhi, newlow;
        // The eight source bytes are reordered in 16-bit pairs so the high 32-bit word comes from
        // bytes 0 to 3 and the low word from bytes 4 to 7.
        byte[] buf = { 0x00, 0x00, buffer[start + 0], buffer[start + 1], 0x00, 0x00, 0x00, 0x00 };
        buf[0] = buffer[start + 2];
        buf[1] = buffer[start + 3];
        buf[6] = buffer[start + 4];
        buf[7] = buffer[start + 5];
        buf[4] = buffer[start + 6];
        buf[5] = buffer[start + 7];
        var hi = BitConverter.ToUInt32(buf, 0);
        var lo = BitConverter.ToUInt32(buf, 4);
        newhi = hi;
        newlow = lo;
        uint sign = (newhi & 0x80000000);
        // Bits 23 to 30 of the high word hold an 8-bit exponent with a bias of 129, which is moved
        // to the double's bias of 1023; zero stays zero.
        uint porder = (newhi >> 23);
        porder &= 0xff;
        if (porder > 0)
        {
            porder = porder - 129 + 1023;
        }

        // The lowest three mantissa bits are lost by the shift; if any was set, the lowest result
        // bit is set so the loss still shows.
        uint tmp = newlow & 0x00000007;
        newlow >>= 3;
        // The mantissa shifts right by 3 because the source has 23 high bits and the double keeps
        // only 20 beside its 11-bit exponent.
        newlow = ((newlow & 0x1fffffff) | (newhi << 29));
        if (tmp > 0)
            newlow |= 0x00000001;
        newhi >>= 3;
        newhi &= 0x000fffff;
        newhi = newhi | (porder << 20) | sign;
        uint hiword = newhi;
        uint loword = newlow;
        return BitConverter.ToDouble(BitConverter.GetBytes((((ulong)hiword) << 32) | loword), 0);
    }

    /// <summary>
    /// Converts 2 bytes of a byte array to 16 bit unsigned integer value.
    /// </summary>
    /// <param name="buffer">Byte array to convert</param>
    /// <param name="start">Start index to read the integer</param>
    /// <returns></returns>
    public static ushort ReadUInt16(byte[] buffer, int start)
    {
        // Little-endian 16-bit read done by hand, so the result does not depend on the host byte
        // order.
        return (ushort)(buffer[start + 0] + buffer[start + 1] * 256);
    }

    /// <summary>
    /// Converts byte array to string value. Reads bytes from buffer while it finding 0 value.
    /// </summary>
    /// <param name="buffer">Byte array to convert from.</param>
    /// <param name="start">Start index of buffer to read.</param>
    /// <returns>Readed string.</returns>
    public static string ReadCString(byte[] buffer, int start)
    {
        var result = new List<char>();
        // Stops at the first zero byte or at the buffer end, so a string with no terminator is
        // read up to the last byte.
        for (int i = start; i < buffer.Length && buffer[i] != 0x00; i++)
        {
            // Each byte becomes the char with the same code, so only values 0 to 255 can appear.
            result.Add(Convert.ToChar(buffer[i]));
        }

        return new string(result.ToArray());
    }
}
