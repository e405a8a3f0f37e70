/*
 * Holds a fixed set of header values behind getter and setter methods and serializes them to a
 * stream as one fixed-size big-endian record. The setters store values as given with no range
 * checks, so WriteTo emits whatever was last set, and fields that were never set are zero or
 * false.
 */
using System;

[StringValueAttribute]
internal sealed class FileHeader
{
	private short flags;

	private short reserved;

	private int width;

	private int height;

	private int depth;

	private int stride;

	private int size;

	private bool isCompressed;

	private bool isIndexed;

	public short Flags()
    {
        return this.flags;
    }

	public void SetFlags(short value)
    {
        this.flags = value;
    }

	public short Reserved()
    {
        return this.reserved;
    }

	public void SetReserved(short value)
    {
        this.reserved = value;
    }

	public int Width()
    {
        return this.width;
    }

	public void SetWidth(int value)
    {
        this.width = value;
    }

	public int Height()
    {
        return this.height;
    }

	public void SetHeight(int value)
    {
        this.height = value;
    }

	public int Depth()
    {
        return this.depth;
    }

	public void SetDepth(int value)
    {
        this.depth = value;
    }

	public int Stride()
    {
        return this.stride;
    }

	public void SetStride(int value)
    {
        this.stride = value;
    }

	public int Size()
    {
        return this.size;
    }

	public void SetSize(int value)
    {
        this.size = value;
    }

	public bool IsCompressed()
    {
        return this.isCompressed;
    }

	public void SetIsCompressed(bool value)
    {
        this.isCompressed = value;
    }

	public bool IsIndexed()
    {
        return this.isIndexed;
    }

	public void SetIsIndexed(bool value)
    {
        this.isIndexed = value;
    }

	/// <summary>
	/// Produces 26 bytes in a fixed order: flags at offset 0, reserved at 2, width at 4, height at
	/// 8, depth at 12, stride at 16 and size at 20, then the compressed and indexed bytes at 24 and
	/// 25. Reordering these calls changes the layout any reader expects.
	/// </summary>
	public void WriteTo(ZenviNor.StreamContainer stream, int options)
    {
		if (stream is null)
		{
            throw new ArgumentNullException(ResourceStrings2.GetString(-923783631));
		}
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(this.Flags()));
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(this.Reserved()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.Width()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.Height()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.Depth()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.Stride()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.Size()));
        // Each boolean is written as a single byte, 1 for true and 0 for false.
        stream.WriteByte((this.IsCompressed() ? ((byte)1) : ((byte)0)));
        stream.WriteByte((this.IsIndexed() ? ((byte)1) : ((byte)0)));
    }
}
