/// <summary>
/// Plain holder for an image header's width, height, depth, offset, count and length, each read and
/// written through its own accessor pair. The reserved field is not stored: it always reads as 0,
/// and any value set is discarded.
/// </summary>
internal sealed class ImageHeader3
{
    /// <summary>
    /// These three are 16-bit, so values above 32767 do not fit.
    /// </summary>
    private short width, height, depth;	

    private int offset;	

    private short count;

    private int length;
    public short GetWidth()
	{
        ImageHeader3 self = this;
        return self.width;
	}
	public void SetWidth(short value)
	{
		this.width = value;
	}
	public short GetHeight()
	{
        ImageHeader3 self = this;
        return self.height;
	}
	public void SetHeight(short value)
	{
		this.height = value;
	}
	public short GetDepth()
	{
        ImageHeader3 self = this;
        return self.depth;
	}
	public void SetDepth(short value)
	{
		this.depth = value;
	}
	public int GetOffset()
	{
        ImageHeader3 self = this;
        return self.offset;
	}
	public void SetOffset(int value)
	{
		this.offset = value;
	}
	public short GetCount()
	{
        ImageHeader3 self = this;
        return self.count;
	}
	public void SetCount(short value)
	{
		this.count = value;
	}
	public int GetLength()
	{
        ImageHeader3 self = this;
        return self.length;
	}
	public void SetLength(int value)
	{
		this.length = value;
	}

	public short GetReserved() => 0;

	public void SetReserved(short value)
	{
	}
}
