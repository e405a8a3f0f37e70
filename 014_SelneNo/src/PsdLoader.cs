/*
 * Probes a stream. IsValidHeader reads eight bytes from the current position and accepts only when
 * both big-endian ints equal fixed constants. ReadHeader seeks to offset 8 whatever
 * imageResourceBlockStart is, reads a big-endian length and wraps that many bytes in a
 * DoublePoint2.
 */
using SelneNo;

[TagAttribute]
internal sealed class PsdLoader : IStreamProbe
{
    public bool IsValidHeader(StreamContainer streamContainer, int imageResourceBlockStart)
    {
        int type;
        bool isResourceBlock = false;
        byte[] data = new byte[8];
        // A read of fewer than eight bytes leaves the result false.
        if (streamContainer.Read(data) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(data, 0);
            type = ByteOrderConverter.ReadInt32BigEndian(data, 4);
            isResourceBlock = signature == 0x3842494D && 0x66787270 == type;
        }

        return isResourceBlock;
    }

    public ResourceBase ReadHeader(StreamContainer streamContainer, int imageResourceBlockStart)
    {
        streamContainer.Seek(8, SeekOrigin.Begin);
        int dataLength = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 4L), 0);
        byte[] dataBytes = PsdIoHelpers.ReadBytes(streamContainer, dataLength);
        return new DoublePoint2(dataBytes);
    }
}
