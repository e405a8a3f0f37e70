using System.IO;

internal sealed class StreamDataReader : Jpeg2000BoxReader
{
    protected override ChunkedWriter ParseBox(Stream stream)
    {
        long length = Jpeg2000BoxReader.ReadBoxLength(stream, ref boxLength);
        if (length <= 0L || length > int.MaxValue)
        {
            return null;
        }

        byte[] data = new byte[length];
        stream.Read(data, 0, data.Length);
        return new CadBinaryData(0, data);
    }
}
