/// <summary>
/// Decodes a big-endian code point from the four bytes at offset, most significant first. For
/// example, 00 01 F6 00 gives 0x1F600.
/// </summary>
internal sealed class Utf32BeEncoding : Utf32EncodingDetector
{
    public override int ReadCodePoint(byte[] bytes, int offset)
    {
        return (bytes[offset] & 255) << 24
            | (bytes[offset + 1] & 255) << 16
            | (bytes[offset + 2] & 255) << 8
            | bytes[offset + 3] & 255;
    }

    public override string GetName()
    {
        return "UTF-32BE";
    }
}
