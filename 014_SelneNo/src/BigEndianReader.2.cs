/*
 * Reads multi-byte values either through a caller-supplied factory or, once SetBigEndian(true) has
 * been called, by reading the value's size in bytes, reversing them and passing the reversed array
 * to a converter at offset 0.
 */
using System.IO;
using System.Linq;
using System.Text;

internal class BigEndianReader : System.IO.BinaryReader
{
    private bool isBigEndian;
    public BigEndianReader(Stream input)
        : base(input)
    {
    }

    public BigEndianReader(Stream input, Encoding encoding)
        : base(input, encoding)
    {
    }

    public bool GetBigEndian()
    {
        return isBigEndian;
    }

    public void SetBigEndian(bool value)
    {
        isBigEndian = value;
    }

    private TValue ReadDataValue<TValue>(ValueFactory<TValue> @sizeOfSimpleValue, ByteArrayConverter<TValue> valueReadFunc)
    {
        // isBigEndian starts false, so the factory path is the default.
        if (!GetBigEndian())
        {
            return @sizeOfSimpleValue();
        }
        // Marshal.SizeOf gives the byte count, 4 for an int; bytes 00 00 01 02 are reversed to 02
        // 01 00 00, which a little-endian converter reads as 258.
        byte[] buffer = ReadBytes(System.Runtime.InteropServices.Marshal.SizeOf(typeof(TValue)));
        System.Array.Reverse(buffer);
        return valueReadFunc(buffer, 0);
    }

    private delegate T0 ByteArrayConverter<T0>(byte[] p0, int p1);
}
