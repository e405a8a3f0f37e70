/*
 * Probes and reads a resource stored as an 8-byte signature followed by a big-endian length and a
 * payload. IsValidHeader compares both signature words, read from the current position, with fixed
 * values. ReadHeader reads again from offset 8 and picks the resource class from the version
 * number at the start of the payload.
 */
using SelneNo;
using System;

[Tag]
internal sealed class SignatureChunkLoader : IStreamProbe
{
    public bool IsValidHeader(StreamContainer stream, int index)
    {
        bool result = false;
        byte[] header = new byte[8];
        // A stream with fewer than 8 readable bytes is rejected without comparing.
        if (stream.Read(header) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(header, 0);
            int type = ByteOrderConverter.ReadInt32BigEndian(header, 4);
            result = signature == 943868237 && 1885890156 == type;
        }

        return result;
    }

    public ResourceBase ReadHeader(StreamContainer stream, int index)
    {
        stream.Seek(8L, SeekOrigin.Begin);
        int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
        long position = stream.Position;
        // For example, at position 12 in a 50-byte stream, a length of 100 is more than the 38
        // remaining bytes, so it throws.
        if (length < 0 || length > stream.Length - position)
        {
            throw new System.IO.InvalidDataException("Length");
        }

        short version = ByteOrderConverter.ReadInt16BigEndian(PsdIoHelpers.ReadBytes(stream, 2L), 0);
        // Seeking back to just after the length means the payload passed on includes the two
        // version bytes.
        stream.Seek(position, SeekOrigin.Begin);
        byte[] data = PsdIoHelpers.ReadBytes(stream, length);
        ColorAdjustment resource = null;
        // Only versions 2 and 3 are supported; any other version throws NotSupportedException.
        switch (version)
        {
            case 2:
                resource = new LabColorSpaceData(data);
                break;
            case 3:
                resource = new ColorRecord(data);
                break;
            default:
                throw new NotSupportedException("Version");
        }

        return resource;
    }
}
