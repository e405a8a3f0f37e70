/// <summary>
/// Reads a short character count, then two bytes per character from the current bit offset,
/// advancing 16 bits each, and decodes them.
/// </summary>
internal sealed class TextReader2 : CadXdataReader {
    protected override string ReadString() {
        int length = ReadShortValue();
        byte[] bytes = ByteConverter.ReadBytesFromBits(stream, GetOffset(), length * 2);
        bitPosition = bitPosition + length * 16;
        int consumed;
        return ByteConverter.DecodeUnicodeString(bytes, length, TextEncodingProvider.GetEncoding(), out consumed);
    }
}
