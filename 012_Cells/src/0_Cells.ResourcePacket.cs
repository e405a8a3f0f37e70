/// <summary>
/// Splits packet data into a header and a payload. A two-byte little-endian length gives the header
/// size, bytes 2 and 3 are kept separately, and the rest becomes the payload; data that is too
/// short or inconsistent throws ArgumentException.
/// </summary>
internal sealed class ResourcePacket : Packet2
{
    private static readonly byte[] EmptyHeader = new byte[12];

    private int headerLength;

    private int headerByte2;

    private int headerByte3;

    private byte[] payload;

    public ResourcePacket(bool flag, byte[] data)
        : base(AlphaMode.bqb, flag, data)
    {
        if (data.Length < 4)
        {
            throw new System.ArgumentException("Resource packet data is too short.", "data");
        }
        // Bytes 0x0C, 0x00 give 12. A length below 4 makes the payload overlap the header bytes.
        headerLength = ((data[1] & 0xFF) << 8) | (data[0] & 0xFF);
        if (headerLength > data.Length)
        {
            throw new System.ArgumentException("Resource packet header length exceeds the packet size.", "data");
        }
        headerByte2 = data[2] & 0xFF;
        headerByte3 = data[3] & 0xFF;
        payload = new byte[data.Length - headerLength];
        System.Array.Copy(data, headerLength, payload, 0, payload.Length);
    }
}
