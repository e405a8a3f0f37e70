/*
 * Wraps a byte store in a view that writes single bytes, byte runs and multi-byte integers at
 * offsets relative to the view. The factory methods choose the store: cgo for a positive capacity
 * or for a source that is not auto-growing, and bzw otherwise. Every write goes through WriteByte
 * or source.WriteBytes after ToAbsoluteIndex maps the view offset. The unsuffixed WriteUInt16,
 * WriteUInt32 and WriteInt32 all use big-endian order.
 */
using System;
using System.IO;

internal sealed class ByteBufferView : jcm
{
    private ByteBufferView(ByteBufferBase byteStream)
      : base(byteStream)
    {
    }

    private ByteBufferView(ByteBufferView source, int start)
      : base(source, start)
    {
    }

    private ByteBufferView(ByteBufferView source, int start, int length)
      : base(source, start, length)
    {
    }

    /// <summary>
    /// A zero or negative capacity falls through to bzw, so it never throws on size. A positive
    /// capacity also has its length set, which leaves capacity bytes addressable at once.
    /// </summary>
    public static ByteBufferView CreateSized(int capacity)
    {
        ByteBufferBase byteStream = null;
        if (capacity > 0)
        {
            byteStream = new cgo(capacity);
            byteStream.SetLength(capacity);
        }
        else
            byteStream = new bzw();
        return new ByteBufferView(byteStream);
    }

    public static ByteBufferView CreateFromBytes(byte[] buffer)
    {
        return new ByteBufferView(new cgo(buffer));
    }

    /// <summary>
    /// Copies all of the source block's bytes into a new store of the matching kind. A fixed-size
    /// copy is sized to the source's length, so the copy has room for every byte.
    /// </summary>
    public static ByteBufferView CreateFromView(jcm byteBlock)
    {
        ByteBufferBase bufferStream;
        if (byteBlock.source.IsAutoGrow())
            bufferStream = new bzw();
        else
            bufferStream = new cgo(byteBlock.source.GetLength());
        byteBlock.source.CopyTo(bufferStream);
        ByteBufferView view = new ByteBufferView(bufferStream);
        view.cjjr(byteBlock.cjjs());
        return view;
    }

    /// <summary>
    /// Bounds are checked against MaxRemaining. For example, with 10 bytes remaining, Slice(4, 6)
    /// is accepted and Slice(4, 7) throws IndexOutOfRangeException.
    /// </summary>
    public override BoundedCursor Slice(int start, int length)
    {
        if (start < 0 || start + length > MaxRemaining())
            throw new IndexOutOfRangeException(StringTable.GetString(1522876456));
        return new ByteBufferView(this, start, length);
    }

    public override BoundedCursor Slice(int start)
    {
        if (start < 0 || start > MaxRemaining())
            throw new IndexOutOfRangeException(StringTable.GetString(1522876456));
        return new ByteBufferView(this, start);
    }

    public int WriteByte(int i, byte b)
    {
        source.WriteByte(ToAbsoluteIndex(i), b);
        return 1;
    }

    public int WriteBytes(int dstIndex, byte[] src, int srcIndex, int count)
    {
        return source.WriteBytes(ToAbsoluteIndex(dstIndex), src, srcIndex, ClampLength(dstIndex, count));
    }

    /// <summary>
    /// Copies at most the bytes that src holds after srcIndex, then fills the rest of count with
    /// the default byte, starting right after the copied bytes. For example, count 8 with 5 source
    /// bytes copies 5, fills 3 and returns 8.
    /// </summary>
    public int WritePadded(int dstIndex, byte[] src, int srcIndex, int count, byte @default)
    {
        int num1 = source.WriteBytes(ToAbsoluteIndex(dstIndex), src, srcIndex, ClampLength(dstIndex, Math.Min(count, src.Length - srcIndex)));
        int num2 = num1 + FillBytes(num1 + dstIndex, count - num1, @default);
        return num2;
    }

    public int FillBytes(int dstIndex, int count)
    {
        return this.FillBytes(dstIndex, count, (byte) 0);
    }

    public int FillBytes(int dstIndex, int count, byte @default)
    {
        for (int index = 0; index < count; ++index)
            this.WriteByte(dstIndex + index, @default);
        return count;
    }

    public int WriteBytes(int i, byte[] src)
    {
        return this.WriteBytes(i, src, 0, src.Length);
    }

    public int WriteByteValue(int i, byte n)
    {
        return this.WriteByte(i, n);
    }

    /// <summary>
    /// Writes the high byte first, so n = 0x1234 stores 0x12 at i and 0x34 at i + 1. Bits above 16
    /// are dropped by the byte casts.
    /// </summary>
    public int WriteUInt16BigEndian(int i, int n)
    {
        this.WriteByte(i, (byte) (n >> 8));
        this.WriteByte(i + 1, (byte) n);
        return 2;
    }

    public int WriteUInt16LittleEndian(int i, int n)
    {
        this.WriteByte(i, (byte) n);
        this.WriteByte(i + 1, (byte) (n >> 8));
        return 2;
    }

    public int WriteUInt16(int i, int n)
    {
        return this.WriteUInt16BigEndian(i, n);
    }

    public int WriteUInt24BigEndian(int i, int n)
    {
        this.WriteByte(i, (byte) (n >> 16));
        this.WriteByte(i + 1, (byte) (n >> 8));
        this.WriteByte(i + 2, (byte) n);
        return 3;
    }

    public int WriteUInt32BigEndian(int i, long n)
    {
        this.WriteByte(i, (byte) (n >> 24));
        this.WriteByte(i + 1, (byte) (n >> 16));
        this.WriteByte(i + 2, (byte) (n >> 8));
        this.WriteByte(i + 3, (byte) n);
        return 4;
    }

    public int WriteUInt32LittleEndian(int i, long n)
    {
        this.WriteByte(i, (byte) n);
        this.WriteByte(i + 1, (byte) (n >> 8));
        this.WriteByte(i + 2, (byte) (n >> 16));
        this.WriteByte(i + 3, (byte) (n >> 24));
        return 4;
    }

    public int WriteUInt32(int i, long n)
    {
        return this.WriteUInt32BigEndian(i, n);
    }

    /// <summary>
    /// The int is widened to long and only the low 32 bits are written, so -1 is stored as FF FF FF
    /// FF.
    /// </summary>
    public int WriteInt32(int i, int n)
    {
        return this.WriteUInt32(i, n);
    }

    /// <summary>
    /// Writes the high 32 bits at i and the low 32 bits at i + 4. Each half is masked first, so the
    /// sign of n cannot spread into the low word.
    /// </summary>
    public int WriteUInt64BigEndian(int i, long n)
    {
        this.WriteUInt32BigEndian(i, n >> 32 & (long) uint.MaxValue);
        this.WriteUInt32BigEndian(i + 4, n & (long) uint.MaxValue);
        return 8;
    }

    public void LoadFrom(StreamReader reader, int count)
    {
        source.ReadFrom(reader, count);
    }

    public void LoadFrom(StreamReader reader)
    {
        source.ReadFrom(reader);
    }
}
