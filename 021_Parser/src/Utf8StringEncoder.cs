/// <summary>
/// Encodes strings to bytes.
/// </summary>
internal sealed class Utf8StringEncoder : XorSerializer<Utf8StringEncoder>
{
    internal override byte[] EncodeString(string data)
    {
        // The key 417 must match the one used when decoding, or the bytes will not round-trip.
        return XorSerializer<Utf8StringEncoder>.XorBytes(417, data);
    }
}
