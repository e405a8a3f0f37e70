/*
 * Collects bytes in a MemoryStream and hands them out once: ReadInto copies everything written so
 * far and then empties the stream.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class MemoryBufferWriter : IByteStream
{
    private readonly MemoryStream _ms = new MemoryStream();

    public MemoryBufferWriter()
    {
    }

    [SpecialName]
    public string GetText()
    {
        return StringTable2.Lookup(-2076935041);
    }

    public int GetCapacity()
    {
        return 0;
    }

    public int GetPosition()
    {
        // Reports bytes written since the last Flush, not the stream's cursor.
        return Convert.ToInt32(_ms.Length);
    }

    public void WriteByte(byte value)
    {
        _ms.WriteByte(value);
    }

    public void WriteChunk(byte[] value, int i, int num)
    {
        _ms.Write(value, i, num);
    }

    public int ReadInto(byte[] b, int i)
    {
        try
        {
            // GetBuffer can be longer than the data, so only Length bytes are copied; b needs that
            // many bytes from offset i.
            byte[] temp = _ms.GetBuffer();
            int count = Convert.ToInt32(_ms.Length);
            Array.Copy(temp, 0, b, i, count);
            return count;
        }
        finally
        {
            // Runs even if the copy throws, so the buffered bytes are dropped either way.
            Flush();
        }
    }

    public void Flush()
    {
        _ms.SetLength(0L);
    }
}
