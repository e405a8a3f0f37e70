/*
 * Recognises a stream when two big-endian 32-bit words at its current position match fixed
 * constants. It then reads a length-prefixed block after those words into ViewSettingsData.
 */
using SelneNo;

[Tag]
internal sealed class ContainerFormatHandler : IStreamProbe
{
    public bool IsValidHeader(StreamContainer stream, int index)
    {
        bool result = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(header, 0);
            int key = ByteOrderConverter.ReadInt32BigEndian(header, 4);
            result = signature == 943868237 && key == 1835628658;
        }
        return result;
    }

    public ResourceBase ReadHeader(StreamContainer stream, int index)
    {
        int headerSize = 8;
        stream.Seek(headerSize, SeekOrigin.Begin);
        int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
        // The length must fit in what follows the 12 bytes of words and prefix: a 100-byte stream
        // allows at most 88.
        if (length < 0 || length > stream.Length - (headerSize + 4))
        {
            throw new System.IO.InvalidDataException("Resource block length is out of range.");
        }
        stream.Seek(headerSize + 4, SeekOrigin.Begin);
        return new ViewSettingsData(PsdIoHelpers.ReadBytes(stream, length));
    }
}
