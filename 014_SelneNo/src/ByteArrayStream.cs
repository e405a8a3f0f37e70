/*
 * Backs ByteBuffer4's reads and writes with one byte array, indexing it directly at the position
 * the base class passes and giving the array length to the base class.
 */
using System.IO;

internal sealed class ByteArrayStream : ByteBuffer4
{
    private byte[] data;

    public ByteArrayStream(byte[] data, int offset) : base(offset, data.Length)
    {
        this.data = data;
    }

    protected override void WriteCore(int position, byte value)
    {
        data[position] = value;
    }

    protected override int WriteCore(int position, byte[] buffer, int offset, int count)
    {
        System.Array.Copy(buffer, offset, data, position, count);
        return count;
    }

    protected override int ReadCore(int position)
    {
        return data[position];
    }

    protected override int ReadCore(int position, byte[] buffer, int offset, int count)
    {
        System.Array.Copy(data, position, buffer, offset, count);
        return count;
    }

    /// <summary>
    /// Drops the array rather than writing anything out; any read or write afterwards has no array
    /// to index.
    /// </summary>
    public override void Flush()
    {
        data = null;
    }

    public override int WriteTo2(System.IO.StreamWriter writer, int offset, int count)
    {
        System.IO.Stream stream = writer.BaseStream;
        stream.Write(data, offset, count);
        return count;
    }
}
