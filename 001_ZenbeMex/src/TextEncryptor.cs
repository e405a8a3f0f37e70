/// <summary>
/// Builds a ByteBuffer6 by appending the encoded Chars with Bytes and Count, then the text together
/// with a key derived from that same text.
/// </summary>
internal sealed class TextEncryptor : EncryptorBase
{
    public TextEncryptor(char[] chars, byte[] bytes, int count)
        : base(chars, bytes, count)
    {
    }

    public TextEncryptor(char[] chars, PairedWrapper pair)
        : base(chars, pair)
    {
    }

    internal override ByteBuffer6 EncryptText(string text)
    {
        BufferBuilder builder = new BufferBuilder();
        builder.Append(EncodingHelper.Encode(Chars), Bytes, Count);
        return builder.Append(text, KeyFactory.DeriveKey(text));
    }
}
