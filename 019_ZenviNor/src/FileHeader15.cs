/// <summary>
/// Holds one table entry made of a tag, a checksum, an offset and a length. It is read as four
/// byte-characters followed by three 32-bit integers, and written back in the same order. It also
/// provides a checksum over a byte range.
/// </summary>
internal sealed class FileHeader15
{
    public string Tag;
    public int CheckSum;
    public int Offset;
    internal int Length;

    public FileHeader15(EndianBinaryReader reader) {
        Tag = new string(reader.ReadByteChars(4));
        CheckSum = reader.ReadInt32();
        Offset = reader.ReadInt32();
        Length = reader.ReadInt32();
    }

    internal void Write(BinaryPayloadWriter3 writer) {
        for (int i = 0; i < Tag.Length; i++) {
            // Each character is cast to a single byte, so only a tag of four single-byte
            // characters round-trips with the constructor.
            writer.WriteByte((byte) Tag[i]);
        }

        writer.WriteInt(CheckSum);
        writer.WriteInt(Offset);
        writer.WriteInt(Length);
    }

    public static int ComputeChecksum(byte[] data, int offset, int length) {
        int position;
        int sum = 0;
        position = offset;
        int end = offset + length;
        int i, b0, b1, b2, count, word;
        // Adds up big-endian 32-bit words: the bytes 00 00 01 02 form 0x00000102, which adds 258.
        for (count = length / 4, i = 0; i < count; i++) {
            b0 = data[position++];
            b1 = data[position++];
            b2 = data[position++];
            word = data[position++] | (b2 << 8) | (b1 << 16) | (b0 << 24);
            sum += word;
        }

        // One to three leftover bytes are zero-padded on the right into a final word, so a single
        // trailing 0x01 adds 0x01000000. When length is a multiple of four, all three bytes read
        // as zero and nothing is added.
        b0 = position >= end ? 0 : data[position++];
        b1 = position >= end ? 0 : data[position++];
        b2 = position >= end ? 0 : data[position++];
        int tail = (b2 << 8) | (b1 << 16) | (b0 << 24);
        sum += tail;
        return sum;
    }
}
