/// <summary>
/// Recognizes a stream by the same first header word as PsdDocumentLoader with a different second
/// word. Open wraps the eight bytes at offset 12 in a PackedRecord4.
/// </summary>
[StringValue]
internal sealed class PsdThumbnailLoader : IStreamProbe
{
    public bool Probe(ZenviNor.StreamContainer stream, int options)
    {
        bool result = false;
        byte[] header = new byte[8];

        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int type = BigEndianConverter.ReadInt32BigEndian(header, 4);

            result = signature == 943868237 && type == 1651665268;
        }

        return result;
    }

    public ChunkDescriptor Open(ZenviNor.StreamContainer stream, int options)
    {
        // Seeks to offset 12 directly, wherever Probe left the stream.
        stream.Seek(12L, ZenviNor.SeekOrigin.Begin);

        return new PackedRecord4(PsdStreamHelper.ReadExactBytes(stream, 8L));
    }
}
