internal sealed class StringByteBuffer : RecordBase3 {
    internal StringByteBuffer(string strFontName) {
        cagp = 355;
        // Two bytes per UTF-16 character plus four bytes of overhead for the encoded string.
        cago = new byte[strFontName.Length * 2 + 4];
        int offset = 0;
        offset = BinaryCodec.WriteNullableString(cago, offset, strFontName);
    }
}
