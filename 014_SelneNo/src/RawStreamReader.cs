/*
 * Parses a box by reading its length and then exactly that many bytes into a new array. The bytes
 * are wrapped in a Jpeg2000ColorSpec with a fixed numeric tag.
 */
using System.IO;

internal sealed class RawStreamReader : Jpeg2000BoxReader
{
    public RawStreamReader()
    {
    }

    protected override ChunkedWriter ParseBox(Stream stream)
    {
        var dataLength = ReadBoxLength(stream, ref boxLength);
        // On a seekable stream, a length larger than the bytes remaining throws before any
        // allocation. A non-seekable stream relies on the read loop to fail instead.
        if (dataLength < 0 || (stream.CanSeek && dataLength > stream.Length - stream.Position))
        {
            throw new InvalidDataException("Box length exceeds the available data.");
        }

        var data = new byte[dataLength];
        var offset = 0;
        // Stream.Read may return fewer bytes than requested, so reading repeats until the array is
        // full. A return of zero means end of stream.
        while (offset < data.Length)
        {
            var read = stream.Read(data, offset, data.Length - offset);
            if (read <= 0)
            {
                throw new EndOfStreamException();
            }
            offset += read;
        }
        return new Jpeg2000ColorSpec(0x636F6C72, data);
    }
}
