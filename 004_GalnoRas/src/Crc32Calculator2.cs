/// <summary>
/// Computes table-driven checksums that start from all ones and invert the register at the end. The
/// static methods walk their input from the last element back to the first, and ComputeString feeds
/// each char's high byte before its low byte. The instance keeps a running register: Update16
/// extends it with two bytes, high byte first, and returns the inverted value, while GetValue and
/// SetValue work on the raw register. ComputeFromInt keeps only the low 16 bits of its argument.
/// </summary>
internal sealed class Crc32Calculator2
{
    private uint crc;

    public static uint ComputeBytes(byte[] data)
    {
        var c = uint.MaxValue;
        for (var i = data.Length; i > 0;)
        {
            --i;
            c = UpdateCrc(data[i], c);
        }

        return ~c;
    }

    public static uint ComputeString(string data)
    {
        var c = uint.MaxValue;
        for (var i = data.Length; i > 0;)
        {
            --i;
            var h = data[i];
            var l = (byte)h;
            c = UpdateCrc((byte)(h >> 8), c);
            c = UpdateCrc(l, c);
        }

        return ~c;
    }

    public static uint ComputeBytesRange(byte[] data, int offset, int length)
    {
        var c = uint.MaxValue;
        for (var i = length; i > 0;)
        {
            --i;
            c = UpdateCrc(data[offset + i], c);
        }

        return ~c;
    }

    public uint ComputeFromInt(int value)
    {
        return this.Update16((ushort)value);
    }

    public uint Update16(ushort value)
    {
        var lo = (byte)value;
        var hi = (byte)(value >> 8);
        this.crc = UpdateCrc(hi, this.crc);
        this.crc = UpdateCrc(lo, this.crc);
        return ~this.crc;
    }

    private static uint[] crc32Lookup;

    private static uint UpdateCrc(byte b, uint cr)
    {
        return crc32Lookup[(cr ^ b) & 0xff] ^ (cr >> 8);
    }

    public uint GetValue()
    {
        return this.crc;
    }

    public void SetValue(uint value)
    {
        this.crc = value;
    }
}
