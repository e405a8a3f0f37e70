/*
 * Gives the byte length of, or the bytes for, a value of one of a fixed set of kinds: strings as
 * ASCII, byte arrays, ushort, uint, int, ushort arrays and StreamSegment2. Both methods accept the
 * same kinds. A null value throws ArgumentNullException, and any other kind throws
 * NotSupportedException naming the runtime type.
 */
using System;
using System.Text;

internal static class BinaryValueSizer
{
    private static readonly Encoding asciiEncoding = Encoding.ASCII;

    public static int GetValueSize(object value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312670964));
        }

        string str = value as string;
        if (str != null)
        {
            return asciiEncoding.GetByteCount(str);
        }

        byte[] buf = value as byte[];
        if (buf != null)
        {
            return buf.Length;
        }

        if (value is ushort)
        {
            return 2;
        }

        if (value is uint)
        {
            return 4;
        }

        // Only an exact boxed int matches here, so short, long or byte values throw
        // NotSupportedException.
        if (value is int)
        {
            return 4;
        }

        ushort[] ushortArr = value as ushort[];
        if (ushortArr != null)
        {
            return ushortArr.Length * 2;
        }

        StreamSegment2 segment = value as StreamSegment2;
        if (segment != null)
        {
            return segment.GetLength();
        }

        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312670859), value.GetType().FullName));
    }

    public static byte[] ToByteArray(object value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312670885));
        }

        string str = value as string;
        if (str != null)
        {
            // Encoding.ASCII writes one byte per char and replaces non-ASCII chars with '?', so
            // the length matches GetByteCount.
            return asciiEncoding.GetBytes(str);
        }

        byte[] buf = value as byte[];
        if (buf != null)
        {
            // Returns the caller's array itself, not a copy.
            return buf;
        }

        ushort[] ushortArr = value as ushort[];
        if (ushortArr != null)
        {
            int cnt;
            byte[] result = new byte[ushortArr.Length * 2];
            byte[] b;
            // Each element becomes two bytes in BitConverter's machine byte order, so 0x1234 gives
            // 34 12 on little-endian.
            for (cnt = 0; cnt < ushortArr.Length; cnt++)
            {
                b = BitConverter.GetBytes(ushortArr[cnt]);
                result[cnt * 2] = b[0];
                result[cnt * 2 + 1] = b[1];
            }

            return result;
        }

        if (value is ushort)
        {
            return BitConverter.GetBytes((ushort)value);
        }

        if (value is uint)
        {
            return BitConverter.GetBytes((uint)value);
        }

        if (value is int)
        {
            return BitConverter.GetBytes((int)value);
        }

        StreamSegment2 segment = value as StreamSegment2;
        if (segment != null)
        {
            return segment.ReadAllBytes();
        }

        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312670859), value.GetType().FullName));
    }
}
