/// <summary>
/// Reads four bytes at offset as a little-endian value, so 0x41 0x00 0x00 0x00 gives 0x41.
/// </summary>
internal sealed class Utf32LeDecoder : Utf32EncodingDetector
{
    public override int ReadCodePoint(byte[] bytes, int offset)
    {
        return ((int) bytes[offset + 3] & (int) byte.MaxValue) << 24 | ((int) bytes[offset + 2] & (int) byte.MaxValue) << 16 | ((int) bytes[offset + 1] & (int) byte.MaxValue) << 8 | (int) bytes[offset] & (int) byte.MaxValue;
    }

    public override string GetName()
    {
        return "UTF-32LE";
    }
}
