/// <summary>
/// Encodes chars to bytes and back, with a maximum bytes-per-char figure.
/// </summary>
internal interface ITextEncoder
{
    int GetMaxBytesPerChar();

    byte[] Encode(char[] chars);

    char[] Decode(byte[] bytes);
}
