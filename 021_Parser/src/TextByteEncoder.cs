/// <summary>
/// Encodes a string to bytes through the base XorBytes helper, passing the constant 113.
/// </summary>
internal sealed class TextByteEncoder : XorSerializer<TextByteEncoder>
{
    internal override byte[] EncodeString(string text)
    {
        return XorSerializer<TextByteEncoder>.XorBytes(113, text);
    }
}
