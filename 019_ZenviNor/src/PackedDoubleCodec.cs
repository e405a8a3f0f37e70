/*
 * Encodes doubles relative to a default value _real, using a two-bit prefix. The prefix 00 means
 * the default itself, and 01 means four low bytes laid over the default. The prefix 10 means six
 * bytes that patch bytes 4-5 and then 0-3 of the default, and 11 means a full eight-byte double.
 * ReadDouble consumes the prefix and payload from bmul, advancing bmum. WriteDouble sends the
 * prefix through the owner's bdkz and the payload through AppendBits.
 */
using System;

internal sealed class PackedDoubleCodec : CadObjectBase2
{
    private readonly double _real;

    public PackedDoubleCodec(BitWriter5 objects, double real) : base(objects)
    {
        _real = real;
    }

    public PackedDoubleCodec(BitBuffer bitReader, long position, double real) : base(bitReader, position)
    {
        _real = real;
    }

    public double ReadDouble()
    {
        double result = 0.0;
        // The two prefix bits are consumed before any payload bits, advancing bmum by 2.
        bool first = bmul[bmum++];
        bool second = bmul[bmum++];
        if (!first && !second)
        {
            result = _real;
        }
        else if (!first && second != false)
        {
            int size = 4;
            byte[] source = ByteConverter.ReadBytesFromBits(bmul, GetOffset(), size);
            byte[] tempBytes = ByteConverter.ToBytesDouble(_real);
            Array.Copy(source, 0, tempBytes, 0, size);
            // The position moves by 32 bits here, 48 for the six-byte form and 64 for the full
            // form.
            bmum += size * 8;
            result = ByteConverter.ReadDoubleAt(tempBytes, 0);
        }
        else if (first && !second)
        {
            int size = 6;
            byte[] source = ByteConverter.ReadBytesFromBits(bmul, GetOffset(), size);
            byte[] tempBytes = ByteConverter.ToBytesDouble(_real);
            // The stream order is bytes 4-5 first and then 0-3, which mirrors WriteDouble's
            // six-byte layout; bytes 6-7 keep the default's values.
            Array.Copy(source, 0, tempBytes, 4, 2);
            Array.Copy(source, 2, tempBytes, 0, 4);
            bmum += size * 8;
            result = ByteConverter.ReadDoubleAt(tempBytes, 0);
        }
        else
        {
            int size = 8;
            byte[] source = ByteConverter.ReadBytesFromBits(bmul, GetOffset(), size);
            bmum += size * 8;
            result = ByteConverter.ReadDoubleAt(source, 0);
        }

        return result;
    }

    public void WriteDouble(double value)
    {
        if (value.Equals(_real))
        {
            GetOwner().bdkz(new bool[2]);
            return;
        }

        byte[] valueBytes = ByteConverter.ToBytesDouble(value);
        byte[] doubleBytes = ByteConverter.ToBytesDouble(_real);
        int matchCount = 0;
        // Counts equal bytes from index 7 downward and stops at the first difference; for example,
        // a value that differs from the default only in bytes 0-2 gives matchCount 5 and takes the
        // four-byte form.
        for (int index = 7;
             index >= 0 && doubleBytes[index] == valueBytes[index];
             index--)
        {
            matchCount++;
        }

        if (matchCount >= 4)
        {
            GetOwner().bdkz(new[] { false, true });
            var half = new byte[4];
            Buffer.BlockCopy(valueBytes, 0, half, 0, half.Length);
            var bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(half, false), 0L, half.Length), false);
            GetOwner().AppendBits(bits);
            return;
        }

        // With two or three matching bytes, bytes 6-7 come from the default and the other six are
        // written.
        if (matchCount >= 2)
        {
            GetOwner().bdkz(new[] { true, false });
            var shorted = new byte[6];
            Buffer.BlockCopy(valueBytes, 4, shorted, 0, 2);
            Buffer.BlockCopy(valueBytes, 0, shorted, 2, 4);
            var bits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(shorted, false), 0L, shorted.Length), false);
            GetOwner().AppendBits(bits);
            return;
        }

        GetOwner().bdkz(new[] { true, true });
        var full = ByteConverter.ToBytesDouble(value);
        var fullBits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(full, false), 0L, full.Length), false);
        GetOwner().AppendBits(fullBits);
    }
}
