/// <summary>
/// Abstract decoder for byte text. Create returns a raw-byte decoder for charset 2 and otherwise an
/// Encoding-backed codec for the code page that CodePageChecks yields for the charset, with 1252
/// passed as the second argument.
/// </summary>
internal abstract class TextDecoder {
    public abstract string Decode(byte[] data);

    public abstract string DecodeLenient(byte[] data);

    public abstract int GetCodeUnitCount(int count);

    protected TextDecoder() { }

    public static TextDecoder Create(int charset, TextRunProperties properties) {
        if (charset == 2) return new RawByteDecoder();
        int codePage = CodePageChecks.cknj(charset, 1252);
        // Charset 1 switches to code page 1256 only when properties are given, the provider's
        // cabv() is false and its cabw() is true.
        if (charset == 1 && properties != null && !properties.GetProvider().cabv() && properties.GetProvider().cabw()) codePage = 1256;
        return new EncodingTextCodec(System.Text.Encoding.GetEncoding(codePage));
    }
}
