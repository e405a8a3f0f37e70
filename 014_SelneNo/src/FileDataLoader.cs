/*
 * Reads the whole remaining stream into one byte array wrapped in a ByteDataRecord at offset 0;
 * sizes of zero or less, or above int.MaxValue, yield null.
 */
using System.IO;

internal sealed class FileDataLoader : DataSourceBase2
{
    protected override BlockStreamWriter Create(Stream stream)
    {
        var sizeInBytes = DataSourceBase2.GetRemainedSizeInBytes(stream, ref remainedSize);
        if (sizeInBytes <= 0 || sizeInBytes > int.MaxValue)
        {
            return null;
        }

        var buffer = new byte[sizeInBytes];
        var offset = 0;
        // Read may return fewer bytes than asked, so it loops until the buffer is full; an early
        // end throws.
        while (offset < buffer.Length)
        {
            var read = stream.Read(buffer, offset, buffer.Length - offset);
            if (read <= 0)
            {
                throw new EndOfStreamException();
            }
            offset += read;
        }
        return new ByteDataRecord(0, buffer);
    }
}
