/// <summary>
/// Record with type code 355 whose body holds the font name, sized two bytes per character plus
/// four.
/// </summary>
internal sealed class StringByteBuffer : RecordBase3 {
    internal StringByteBuffer(string strFontName) {
        typeCode = 355;
        bodyBytes = new byte[strFontName.Length * 2 + 4];
        int offset = 0;
        offset = BinaryCodec.WriteNullableString(bodyBytes, offset, strFontName);
    }
}
