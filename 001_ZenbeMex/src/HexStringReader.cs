/// <summary>
/// Reads bytes and little-endian integers from a string of hexadecimal digits, two digits per byte
/// with the first digit as the high nibble. All read methods share and advance one position.
/// Multi-byte reads put the first byte lowest, so the text 78563412 read as Int32 gives 0x12345678.
/// ReadAllBytes sizes its result from the whole text's length divided by 2, so an odd final digit
/// is never read.
/// </summary>
internal sealed class HexStringReader {
    private readonly string text;
    private int position;

    internal HexStringReader(string text) {
        this.text = text;
    }

    internal short ReadInt16() {
        return (short)(0 | (ReadByte() & 255) | (ReadByte() << 8));
    }

    internal int ReadInt32() {
        return 0 | (ReadByte() & 255) | (ReadByte() << 8) | (ReadByte() << 16) | (ReadByte() << 24);
    }

    internal byte ReadByte() {
        return (byte)((byte)(0 | (byte)(ReadNibble() << 4)) | (byte)ReadNibble());
    }

    internal byte[] ReadBytes(int count) {
        byte[] result = new byte[count];
        for (int i = 0; i < count; i++) {
            result[i] = ReadByte();
        }
        return result;
    }

    internal byte[] ReadAllBytes() {
        byte[] result = new byte[text.Length / 2];
        for (int i = 0; i < result.Length; i++) {
            result[i] = ReadByte();
        }
        return result;
    }

    private int ReadNibble() {
        if (position == text.Length) {
            return -1;
        }
        return StringHelper.HexDigitValue(text[position++]);
    }
}
