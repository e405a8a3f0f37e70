/*
 * Collects written bytes in an in-memory buffer and hands them out all at once. ReadBytes copies
 * everything written since the last flush into the destination and then empties the buffer, so
 * GetPosition reports the number of bytes pending.
 */
using System.IO;

internal sealed class DefaultCipherAlgorithm : IByteStream
{
    private readonly MemoryStream buffer = new MemoryStream();

    public string ReadString()
    {
        return "NULL";
    }

    public int GetLength()
    {
        return 0;
    }

    public int GetPosition()
    {
        return (int)buffer.Length;
    }

    public void WriteByte(byte value)
    {
        buffer.WriteByte(value);
    }

    public void WriteBytes(byte[] data, int offset, int count)
    {
        buffer.Write(data, offset, count);
    }

    public int ReadBytes(byte[] destination, int index)
    {
        byte[] data = buffer.ToArray();
        data.CopyTo(destination, index);
        Flush();
        return data.Length;
    }

    public void Flush()
    {
        buffer.SetLength(0);
    }
}
