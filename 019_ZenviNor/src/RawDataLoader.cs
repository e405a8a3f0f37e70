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
        int offset = 0;
        while (offset < buffer.Length)
        {
            int read = stream.Read(buffer, offset, buffer.Length - offset);
            if (read <= 0)
            {
                throw new EndOfStreamException();
            }
            offset += read;
        }
        return new ByteBuffer6(0, buffer);
    }
}
