/// <summary>
/// Holds one chunk header: a four-character signature followed by a checksum, flags and length, all
/// read as big-endian 32-bit integers in that order and written back by WriteTo in the same order.
/// ComputeChecksum sums a byte range as big-endian 32-bit words, padding a final partial word with
/// zero bytes.
/// </summary>
internal sealed class ChunkHeader
{
    private string signature;
    internal int checksum;
    private int flags;
    internal int length;

    public ChunkHeader(BigEndianReader3 reader)
    {
        SetSignature(new string(reader.ReadAnsiChars(4)));
        checksum = reader.ReadBigInt32();
        SetFlags(reader.ReadBigInt32());
        length = reader.ReadBigInt32();
    }

    public string GetSignature()
    {
        return signature;
    }

    public void SetSignature(string value)
    {
        signature = value;
    }

    public int GetFlags()
    {
        return flags;
    }

    public void SetFlags(int value)
    {
        flags = value;
    }

    internal void WriteTo(BinaryStreamWriter writer)
    {
        // Each char is cast to a byte, so only the low 8 bits of every character are written, and
        // every character of the signature is written whatever its length.
        for (var i = 0; i < GetSignature().Length; i++)
        {
            writer.WriteByte((byte)GetSignature()[i]);
        }

        writer.WriteInt32(checksum);
        writer.WriteInt32(GetFlags());
        writer.WriteInt32(length);
    }

    /// <summary>
    /// Bytes are taken most significant first, so bytes 01 02 03 04 give 0x01020304. With count 6
    /// and bytes 01 02 03 04 05 06, the one whole word is 0x01020304, the tail 05 06 becomes
    /// 0x05060000, and the result is 0x06080304.
    /// </summary>
    internal static int ComputeChecksum(byte[] data, int offset, int count)
    {
        var sum = 0;
        var position = offset;
        var wordCount = count / 4;
        for (var i = 0; i < wordCount; i++)
        {
            var byte0 = data[position++];
            var byte1 = data[position++];
            var byte2 = data[position++];
            var word = data[position++] | (byte2 << 8) | (byte1 << 16) | (byte0 << 24);
            sum += word;
        }

        // At most three bytes remain after the whole words; each tail read checks the range end
        // first, so absent bytes count as zero and no read passes offset + count.
        var tail0 = (position >= offset + count) ? 0 : data[position++];
        var tail1 = (position >= offset + count) ? 0 : data[position++];
        var tail2 = (position >= offset + count) ? 0 : data[position];
        // The tail fills only the top three bytes of a word; its lowest byte is always zero.
        int tail = 0 | (tail2 << 8) | (tail1 << 16) | (tail0 << 24);
        return (sum + tail);
    }
}
