/// <summary>
/// Checks a stream for a fixed 8-byte signature and reads the length-prefixed block after it.
/// IsValidHeader reads 8 bytes from wherever the stream stands and needs both big-endian words to
/// match. ReadHeader always seeks to offset 8, reads a big-endian 32-bit length and wraps that many
/// bytes in an EncodingPreamble.
/// </summary>
[TagAttribute]
internal sealed class FormatDetector : IStreamProbe
{
    public bool IsValidHeader(SelneNo.StreamContainer stream, int streamLength)
    {
        var result = false;

        var header = new byte[8];
        if (stream.Read(header) is 8 && ByteOrderConverter.ReadInt32BigEndian(header, 0) is 0x3842494D && ByteOrderConverter.ReadInt32BigEndian(header, 4) is 0x6C6E7372)
        {
            result = true;
        }

        return result;
    }

    public ResourceBase ReadHeader(SelneNo.StreamContainer stream, int streamLength)
    {
        stream.Seek(8, SelneNo.SeekOrigin.Begin);
        var len = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);
        // Rejects negative lengths and lengths past the stream end, for example 20 with only 12
        // bytes left.
        if (len < 0 || len > stream.Length - stream.Position)
        {
            throw new SelneNo.CoreExceptions.ImageLoadException("Resource data length exceeds the stream size.");
        }

        var data = PsdIoHelpers.ReadBytes(stream, len);
        return new EncodingPreamble(data);
    }
}
