/*
 * Parses a box: reads its length through ReadBoxLength and returns that many following bytes as a
 * CadBinaryData, or null for an out-of-range length.
 */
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
        int offset = 0;
        // Read may return fewer bytes than asked, so it loops; a zero read means the stream ended
        // early.
        while (offset < data.Length)
        {
            int read = stream.Read(data, offset, data.Length - offset);
            if (read <= 0)
            {
                throw new EndOfStreamException();
            }
            offset += read;
        }
        return new CadBinaryData(0, data);
    }
}
