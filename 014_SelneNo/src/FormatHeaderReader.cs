/// <summary>
/// Recognizes a stream by an 8-byte header of two big-endian 32-bit values matched against fixed
/// constants. It then reads a big-endian length and that many bytes into an image resource, which a
/// text engine reader parses before the resource is returned.
/// </summary>
[TagAttribute]
sealed class FormatHeaderReader : IStreamProbe
{
    public bool IsValidHeader (SelneNo.StreamContainer stream, int offset)
    {
        bool result = false;
        byte[] buffer = new byte[8];

        // A stream with fewer than 8 bytes left reads short and is rejected.
        if (stream.Read(buffer) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
            int key = ByteOrderConverter.ReadInt32BigEndian(buffer, 4);
            result = signature == 943868237 && key == 1417180210;
        }

        return result;
    }

    public ResourceBase ReadHeader (SelneNo.StreamContainer stream, int offset)
    {
        byte[] data;
        // Seeks to absolute position 8, right after the header, wherever the probe left the
        // stream.
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        data = PsdIoHelpers.ReadBytes(stream, 4L);
        int length = ByteOrderConverter.ReadInt32BigEndian(data, 0);

        // For example, a length of 100 with only 40 bytes left throws.
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new System.IO.InvalidDataException("Resource length is out of range.");
        }

        data = PsdIoHelpers.ReadBytes(stream, length);
        ImageResource resource = new ImageResource();
        resource.SetData(data);
        TextEngineData engineData = new TextEngineData();
        engineData.ReadResource(resource);
        return resource;
    }
}
