using System;
using System.Collections.Generic;

/// <summary>
/// Represents dynamic (continuously expanding) data buffer.
/// </summary>
internal sealed partial class ByteBuffer2 : IBitReader, IDisposable
{
    /// <summary>
    /// The buffer.
    /// </summary>
    private List<byte> buffer;

    public ByteBuffer2()
    {
        // Initializes the buffer
        this.buffer = new List<byte>();
    }

    /// <summary>
    /// Gets the size of the buffer in bytes.
    /// </summary>
    public int Length
    {
        get { return this.buffer.Count; }
    }

    public void Clear()
    {
        this.buffer.Clear();
    }

    public IBitReader CreateNew()
    {
        return new ByteBuffer2();
    }

    public void Dispose()
    {
        // After disposal the list reference is null, so any later call on this instance throws.
        this.Clear();
        this.buffer = null;
    }

    /// <summary>
    /// The stored byte is passed through DecodeByte with its index, so reads return the value
    /// EncodeByte was given for that position. An index past the end throws from the list indexer.
    /// </summary>
    public void ReadByte(int index, out byte value)
    {
        value = this.DecodeByte(this.buffer[index], index);
    }

    /// <summary>
    /// Sets the value of the byte at the specified position.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="value">The value.</param>
    public void ReadAhead(int index, ref byte value)
    {
        // Writing past the end pads every gap position with an encoded zero, so writing index 5
        // into a 2-byte buffer adds 3 pad bytes and then the value, giving length 6.
        int count = this.buffer.Count;
        while (true)
        {
            if (count > index)
            {
                this.buffer[index] = this.EncodeByte(value, index);
                return;
            }

            if (count == index)
            {
                this.buffer.Add(this.EncodeByte(value, count));
                return;
            }

            this.buffer.Add(this.EncodeByte(default(byte), count));
            count++;
        }
    }
}
