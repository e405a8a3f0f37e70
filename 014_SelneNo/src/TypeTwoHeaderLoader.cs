/*
 * Probes for the same first big-endian int as TypeOneHeaderLoader but a different second one,
 * failing on a short read. On read, it seeks to offset 8 from the beginning and reads the 4-byte
 * length. It then passes the next 4 bytes to BoolValueBox.
 */
using SelneNo;

[Tag]
internal sealed class TypeTwoHeaderLoader : IStreamProbe
{
    /// <summary>
    /// Returns true if can process source block.
    /// </summary>
    public bool IsValidHeader(StreamContainer loadContext, int dataLength)
    {
        bool result = false;

        byte[] headerBytes = new byte[8];
        if (loadContext.Read(headerBytes) == 8)
        {
            int sig = ByteOrderConverter.ReadInt32BigEndian(headerBytes, 0);
            int len = ByteOrderConverter.ReadInt32BigEndian(headerBytes, 4);

            result = sig == 943868237 && 1668047468 == len;

        }

        return result;
    }

    /// <summary>
    /// Processes source block.
    /// </summary>
    public ResourceBase ReadHeader(StreamContainer loadContext, int dataLength)
    {
        long pos = loadContext.Seek(8, SeekOrigin.Begin);

        int resourceLength = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(loadContext, 4), 0);

        return new BoolValueBox(PsdIoHelpers.ReadBytes(loadContext, 4));
    }
}
