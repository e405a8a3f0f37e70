/*
 * Checks for an 8-byte signature made of two big-endian constants, then reads the length-prefixed
 * block after it into a WmfFrameHeader. ReadHeader seeks to absolute offset 8, so the probed
 * signature must sit at the start of the stream.
 */
using SelneNo;

[Tag]
internal sealed class HeaderSignatureDetector : IStreamProbe
{
    public bool IsValidHeader(StreamContainer streamContainer, int dataRemain)
    {
        byte[] buffer = new byte[8];
        bool flag = false;
        if (streamContainer.Read(buffer) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
            int fileType = ByteOrderConverter.ReadInt32BigEndian(buffer, 4);
            if (0x3842494D == signature)
            {
                flag = 0x65787041 == fileType;
            }
        }
        return flag;
    }
    public ResourceBase ReadHeader(StreamContainer streamContainer, int dataRemain)
    {
        streamContainer.Seek(8, SeekOrigin.Begin);
        int headerSize = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 4), 0);
        // Negative lengths, and lengths beyond dataRemain, are rejected before any bytes are read.
        if (headerSize < 0 || headerSize > dataRemain)
        {
            throw new SelneNo.CoreExceptions.FrameworkException("Invalid header size.");
        }

        return new WmfFrameHeader(PsdIoHelpers.ReadBytes(streamContainer, headerSize));
    }
}
