/// <summary>
/// Recognises a stream by two big-endian 32-bit constants in its first eight bytes and reads the
/// length-prefixed block that follows them.
/// </summary>
[Tag]
internal sealed class ImageFileReader : IStreamProbe
{
    public bool IsValidHeader(SelneNo.StreamContainer stream, int offset)
    {
        bool result = false;
        byte[] header = new byte[8];

        if (stream.Read(header) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(header, 0);
            int kind = ByteOrderConverter.ReadInt32BigEndian(header, 4);
            result = signature == 943868237 && kind == 1668641398;
        }

        return result;
    }

    public ResourceBase ReadHeader(SelneNo.StreamContainer stream, int offset)
    {
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);

        // The length must be non-negative and fit in the remaining bytes, so a corrupt prefix
        // throws instead of over-reading.
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new System.IO.InvalidDataException("Invalid data length in header.");
        }

        return new dcu(PsdIoHelpers.ReadBytes(stream, length));
    }
}
