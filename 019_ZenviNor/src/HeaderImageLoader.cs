/*
 * Recognizes a stream by a pair of 8-byte big-endian signature values and extracts the
 * length-prefixed image bytes that follow them.
 */
using ZenviNor;
using System.IO;

[StringValue]
internal sealed class HeaderImageLoader : IStreamProbe
{
    public bool Probe(StreamContainer container, int index)
    {
        bool flag = false;
        var header = new byte[8];
        // A stream that yields fewer than 8 bytes is rejected.
        if (container.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int resourceId = BigEndianConverter.ReadInt32BigEndian(header, 4);
            if (signature == 943868237)
            {
                flag = 1987276147 == resourceId;
            }
            else
                flag = false;
        }
        return flag;
    }

    public ChunkDescriptor Open(StreamContainer container, int index)
    {
        // The length field sits right after the 8 signature bytes. A negative length, or one
        // larger than the data that remains, throws before any image bytes are read.
        container.Seek(8L, ZenviNor.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(container, 4L), 0);
        if (length < 0 || length > container.Length - container.Position)
            throw new InvalidDataException("The embedded image length exceeds the available data.");
        return new ImageFromBytes(PsdStreamHelper.ReadExactBytes(container, length));
    }
}
