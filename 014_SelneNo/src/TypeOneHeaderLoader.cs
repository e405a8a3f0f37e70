/*
 * Probes a StreamContainer for one block kind and reads it. IsValidHeader reads 8 bytes from the
 * current position as two big-endian ints and accepts one fixed pair. A short read returns false.
 * ReadHeader reads a big-endian length at offset 8, rejects values below zero or above dataLength,
 * and wraps that many bytes in SolidFill2.
 */
using SelneNo;

[Tag]
internal sealed class TypeOneHeaderLoader : IStreamProbe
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

            result = sig == 943868237 && 1766813793 == len;

        }

        return result;
    }

    /// <summary>
    /// Processes source block.
    /// </summary>
    public ResourceBase ReadHeader(StreamContainer loadContext, int dataLength)
    {
        // The seek is from the stream's beginning, so the block must start at offset 0.
        loadContext.Seek(8, SeekOrigin.Begin);

        int resourceLength = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(loadContext, 4), 0);
        if (resourceLength < 0 || resourceLength > dataLength)
        {
            throw new System.IO.InvalidDataException("Resource length exceeds the block data length.");
        }

        byte[] buffer = PsdIoHelpers.ReadBytes(loadContext, resourceLength);



        return new SolidFill2(buffer);
    }
}
