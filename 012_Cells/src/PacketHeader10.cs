/// <summary>
/// Builds a 12-byte record body: bytes 4–7 hold the entry's encoded format and bytes 8–11 hold its
/// quality, both in the platform's byte order. Bytes 0–3 stay zero.
/// </summary>
internal sealed class PacketHeader10 : RecordBase3
{
    internal PacketHeader10(CollectionEntry entry)
    {
        RECORD_SIZE = 1112;
        record_content = new byte[12];
        System.Array.Copy(System.BitConverter.GetBytes(BitCodec.Encode(entry.GetFormat())), 0, record_content, 4, 4);
        System.Array.Copy(System.BitConverter.GetBytes(entry.GetQuality()), 0, record_content, 8, 4);
    }
}
