/*
 * Keeps bytes in an array with a separate logical length, and writes or reads integers, floats and
 * byte ranges at absolute indices. Every write first calls SetLength with the end of that write.
 * SetLength calls EnsureCapacity, which grows the array only when the buffer was created empty.
 * The logical length therefore always ends at the most recent write. Buffers built from an array
 * or a span are fixed in size, and a write past their capacity throws InvalidOperationException.
 */
using System;

internal sealed class ByteBuffer9
{
    /// <summary>
    /// Counts only calls to the four-argument byte-array Write, which the other byte-array
    /// overloads reach; scalar and float writes leave it unchanged.
    /// </summary>
    private int writeCount;
    private byte[] buffer;
    private int length;
    private readonly bool growable;
    public ByteBuffer9()
    {
        // Starts with no array; the first write allocates one in 1024-byte steps.
        this.growable = true;
    }

    public ByteBuffer9(byte[] buffer)
    {
        // Uses the caller's array reference with logical length 0, so writes through this buffer
        // change that array.
        this.buffer = buffer;
        this.growable = false;
    }

    public ByteBuffer9(Span<byte> buffer)
    {
        // Copies the span, so later changes to the source do not reach this buffer, and the length
        // starts at the full span size.
        this.buffer = new byte[buffer.Length];
        this.length = buffer.Length;
        buffer.CopyTo((Span<byte>)this.buffer);
        this.growable = false;
    }

    public int GetWriteCount()
    {
        return this.writeCount;
    }

    public int GetCapacity()
    {
        return (this.buffer == null) ? 0 : this.buffer.Length;
    }

    public void Reserve(int address)
    {
        this.EnsureCapacity(address);
    }

    public void Write(int index, byte[] values, int count)
    {
        this.Write(index, values, 0, count);
    }

    public void Write(int index, byte value)
    {
        // Writing below the current length shrinks it: a byte written at index 3 of a 10-byte
        // buffer leaves the length at 4.
        this.SetLength(index + 1);
        this.buffer[index] = value;
    }

    public void Write(int index, short value)
    {
        this.Write(index, (ushort)value);
    }

    public void Write(int index, ushort value)
    {
        this.SetLength(index + 2);
        ByteConverter2.WriteUInt16(this.buffer, index, value);
    }

    public void Write(int index, uint value)
    {
        this.SetLength(index + 4);
        ByteConverter2.WriteUInt32(this.buffer, index, value);
    }

    public void Write(int index, int value)
    {
        this.Write(index, (uint)value);
    }

    public void Write(int index, float value)
    {
        this.SetLength(index + 4);
        uint x = ByteConverter2.SingleToUInt32Bits(value);
        ByteConverter2.WriteUInt32(this.buffer, index, x);
    }

    public void Write(int index, float[] values)
    {
        // Each float takes four bytes, so three floats written at index 8 set the length to 20.
        this.SetLength(index + values.Length * 4);
        ByteConverter2.CopySingles(values, 0, values.Length, this.buffer, index);
    }

    public void Write(int index, byte[] values)
    {
        this.Write(index, values, 0, values.Length);
    }

    public void Write(int index, byte[] values, int srcOffset, int count)
    {
        this.writeCount++;
        this.SetLength(index + count);
        global::System.Array.Copy(values, srcOffset, this.buffer, index, count);
    }

    public int Read(int index, byte[] values)
    {
        return this.Read(index, values, 0, values.Length);
    }

    public int Read(int addr, byte[] buffer, int bufSize)
    {
        return this.Read(addr, buffer, 0, bufSize);
    }

    public int Read(int addr, byte[] buffer, int bufIdx, int size)
    {
        // Copies straight from the backing array and returns the requested size unchanged; the
        // copy is bounded by capacity, not by the logical length.
        global::System.Array.Copy(this.buffer, addr, buffer, bufIdx, size);
        return size;
    }

    public float ReadSingle(int address)
    {
        return BitConverter.ToSingle(this.buffer, address);
    }

    public int ReadInt32(int address)
    {
        return (int)ByteConverter2.ReadUInt32(this.buffer, address);
    }

    public byte this[int index]
    {
        get { return this.buffer[index]; }
        set { this.buffer[index] = value; }
    }

    private void EnsureCapacity(int size)
    {
        if (this.buffer != null && size <= this.buffer.Length)
            return;

        if (!this.growable)
            throw new InvalidOperationException(ResourceStrings2.GetString(-923580842));

        int neededLength = (this.buffer == null) ? 0 : this.buffer.Length;
        // Grows from the current capacity in 1024-byte steps: with capacity 0 and size 2500 this
        // gives 3072, and Array.Resize keeps the existing bytes.
        for (; neededLength < size; neededLength += 1024)
            ;
        global::System.Array.Resize(ref this.buffer, neededLength);
    }

    public void Clear()
    {
        // Resets only the logical length; the array and its capacity are kept.
        this.SetLength(0);
    }

    public int Length()
    {
        return this.length;
    }

    public void SetLength(int count)
    {
        // The length is set even when it is smaller than before, and capacity never shrinks.
        this.length = count;
        this.EnsureCapacity(count);
    }

    public byte[] GetBuffer()
    {
        // Returns the backing array itself, which can be longer than Length; a growable buffer
        // replaces this array when it resizes.
        return this.buffer;
    }

    public byte[] ToArray()
    {
        // Copies exactly the first Length bytes and leaves out any spare capacity.
        byte[] array = new byte[this.length];
        global::System.Array.Copy(this.buffer, array, this.length);
        return array;
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923580924);
        return string.Format(format, this.length, this.GetCapacity());
    }

    internal IntView ToSegment()
    {
        // Covers only the first Length bytes of the backing array.
        return IntView.Wrap(this.buffer, 0, this.length);
    }
}
