/// <summary>
/// Recognises a stream by its first eight bytes, read as two big-endian ints and compared with
/// fixed values. Open passes matching streams to the inherited ReadImageData.
/// </summary>
[StringValue]
internal sealed class SignatureLoader2 : PsdLayerReader2, IStreamProbe
{
    public bool Probe(ZenviNor.StreamContainer stream, int options)
    {
        bool result = false;
        byte[] header = new byte[8];
        // Fewer than eight bytes read gives false. The bytes consumed are not put back here.
        if (stream.Read(header) == 8)
        {
            int first = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int second = BigEndianConverter.ReadInt32BigEndian(header, 4);
            result = 943868237 == first && 1282552118 == second;
        }

        return result;
    }

    public ChunkDescriptor Open(ZenviNor.StreamContainer stream, int options)
    {
        return ReadImageData(stream, options);
    }
}
