/// <summary>
/// Reads a 16-bit count at position, takes up to count*2 bytes, decodes all but the final two-byte
/// unit, and advances position past everything consumed.
/// </summary>
internal sealed class BinaryStringReader2 : CodePageStringReader {
    internal override string ReadText()
    {
        int charCount = ByteConverter.ReadUInt16At(this.Data, (int) this.position);
        this.position += 2L;
        byte[] textBytes = ByteConverter.ReadTerminatedBytes(this.Data, (int) this.position, charCount * 2, 2);
        string text = ByteConverter.DecodeUnicodeString(textBytes, 0, (int) ((uint) textBytes.Length / 2u) - 1);
        if (textBytes != null)
        {
            this.position += textBytes.Length;
        }

        return text;
    }
}
