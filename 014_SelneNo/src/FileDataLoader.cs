using System.IO;

internal sealed class FileDataLoader : DataSourceBase2
{
    protected override BlockStreamWriter Create(Stream stream)
    {
        var sizeInBytes = DataSourceBase2.GetRemainedSizeInBytes(stream, ref remainedSize);
        // An empty remainder gives no record, and a size beyond int.MaxValue cannot fit in a
        // single byte array.
        if (sizeInBytes <= 0 || sizeInBytes > int.MaxValue)
        {
            return null;
        }

        var buffer = new byte[sizeInBytes];
        stream.Read(buffer, 0, buffer.Length);
        return new ByteDataRecord(0, buffer);
    }
}
