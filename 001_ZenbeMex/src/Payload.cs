/// <summary>
/// Pairs a byte array with a uint CRC; both fields are readonly.
/// </summary>
internal sealed class Payload
{
    internal Payload(byte[] bytes, uint crc)
    {
        this.Bytes = bytes;
        this.Crc = crc;
    }

    internal readonly byte[] Bytes;
    internal readonly uint Crc;
}
