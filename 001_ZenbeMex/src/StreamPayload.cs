/*
 * Holds a length value and a byte array and writes them to a stream as an Int64 followed by the
 * array. ReadFrom reads them back in the same order.
 */
using System.IO;

internal sealed class StreamPayload
{
    private readonly long size;
    private readonly byte[] data;

    public StreamPayload(long size, byte[] data)
    {
        // size is kept as passed and is not compared with data.Length.
        this.size = size;
        this.data = data;
    }

    public long GetSize()
    {
        return size;
    }

    public byte[] GetData()
    {
        return data;
    }

    public void WriteTo(System.IO.Stream netToWrite)
    {
        // The order must match ReadFrom: the Int64 first, then the array.
        ArrayHelper.WriteInt64(GetSize(), netToWrite);
        ArrayHelper.WriteByteArray(this.GetData(), netToWrite);
    }

    public static StreamPayload ReadFrom(System.IO.Stream zip)
    {
        long frontZipHeaderInfo = ArrayHelper.ReadInt64(zip);
        byte[] siz = ArrayHelper.ReadByteArray(zip);
        return new StreamPayload(frontZipHeaderInfo, siz);
    }
}
