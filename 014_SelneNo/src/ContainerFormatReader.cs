/*
 * Recognises a stream by two big-endian 32-bit codes in its first eight bytes. It then reads the
 * length-prefixed block that follows into a ResourceBundle. IsValidHeader returns false when fewer
 * than eight bytes can be read. ReadHeader always seeks to offset 8 itself and leaves the stream
 * just past the payload.
 */
using System.IO;

[TagAttribute]
internal sealed class ContainerFormatReader : IStreamProbe
{
    public bool IsValidHeader(SelneNo.StreamContainer stream, int options)
    {
        var flag1 = false;
        var buffer = new byte[8];
        if (stream.Read(buffer) == 8)
        {
            var num1 = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
            var intValue = ByteOrderConverter.ReadInt32BigEndian(buffer, 4);
            flag1 = (num1 == 943868237) && (intValue == 1936223588);
        }

        return flag1;
    }

    public ResourceBase ReadHeader(SelneNo.StreamContainer stream, int options)
    {
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        var intValue = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
        var num1 = stream.Position;
        var buffer = PsdIoHelpers.ReadBytes(stream, intValue);
        stream.Seek(num1, SelneNo.SeekOrigin.Begin);

        var resource = new ResourceBundle(buffer);
        stream.Seek(num1 + buffer.Length, SelneNo.SeekOrigin.Begin);
        return resource;
    }
}
