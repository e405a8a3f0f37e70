/// <summary>
/// Directory record of a four-character tag, a checksum, an offset and an extra value. It is read
/// from an EndianBinaryReader and written back through RecordWriter5, and comes with a helper that
/// sums a byte range as big-endian 32-bit words.
/// </summary>
internal sealed class PackageEntry
{
    public string Tag;
    public int Checksum;
    public uint Offset;
    public uint Extra;

    public PackageEntry()
    {
    }

    public static PackageEntry Read(EndianBinaryReader r)
    {
        return new PackageEntry
        {
            Tag = new string(r.ReadChars(4)),
            Checksum = r.ReadInt32(),
            Offset = r.ReadUInt32(),
            Extra = r.ReadUInt32()
        };
    }

    /// <summary>
    /// Each tag char is written as one byte holding only its low eight bits, so a tag whose length
    /// is not four changes the record size.
    /// </summary>
    public void Write(RecordWriter5 w)
    {
        for (int i = 0; i < Tag.Length; i++)
        {
            w.dtei((byte)Tag[i]);
        }

        w.dtei(Checksum);
        w.dtei(Offset);
        w.dtei(Extra);
    }

    public static int ComputeChecksum(byte[] buffer)
    {
        return ComputeChecksum(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Full words are read big-endian and added together; one to three leftover bytes are padded
    /// with zeros into one final word. For bytes 01 02 03 04 05 06 the sum is 0x01020304 +
    /// 0x05060000. When count is a multiple of four the padded word is zero.
    /// </summary>
    public static int ComputeChecksum(byte[] buffer, int start, int count)
    {
        int num = 0;
        int num2 = start;
        int end = start + count;
        int num3 = count / 4;
        for (int i = 0; i < num3; i++)
        {
            byte b = buffer[num2++];
            byte b2 = buffer[num2++];
            byte b3 = buffer[num2++];
            byte b4 = buffer[num2++];
            int value = b4 | (b3 << 8) | (b2 << 16) | (b << 24);
            num += value;
        }

        byte key;
        if (num2 >= end)
        {
            key = 0;
        }
        else
        {
            key = buffer[num2++];
        }

        byte value2;

        if (num2 >= end)
        {
            value2 = 0;
        }
        else
        {
            value2 = buffer[num2++];
        }

        byte value3 = value2;
        byte value4;

        if (num2 >= end)
        {
            value4 = 0;
        }
        else
        {
            value4 = buffer[num2];
        }

        byte value5 = value4;
        int value6 = (value5 << 8) | (value3 << 16) | (key << 24);
        num += value6;
        return num;
    }
}
