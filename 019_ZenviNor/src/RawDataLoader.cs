using System.IO;

internal sealed class RawDataLoader : Jpeg2000BoxReader
{
    protected override LengthPrefixedBlock CreateReader(Stream stream)
    {
        long length = ReadExtendedLength(stream, ref boxLength);
        if (length <= 0 || length > int.MaxValue)
        {
            return null;
        }
        byte[] buffer = new byte[length];
        stream.Read(buffer, 0, buffer.Length);
        return new ByteBuffer6(0, buffer);
    }
}
