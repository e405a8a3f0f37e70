/// <summary>
/// Stores a header record as plain fields: thirteen uint values, two ValueKind7 links and a string
/// label. Each field has one getter and one setter that read or write it directly, with no
/// validation, range check or link between fields. So every uint stays 0, and the links and label
/// stay at their defaults, until a caller sets them. Nothing here derives one field from another: a
/// size, offset, stride or checksum is only as consistent as the code that fills it in. Two holders
/// never share state, since all fields are per-instance.
/// </summary>
internal sealed class HeaderInfo2
{
	public uint GetFlags()
	{
		return this.flags;
	}

	public void SetFlags(uint value)
	{
		this.flags = value;
	}

	public uint GetWidth()
	{
		return this.width;
	}

	public void SetWidth(uint value)
	{
		this.width = value;
	}

	public uint GetHeight()
	{
		return this.height;
	}

	public void SetHeight(uint value)
	{
		this.height = value;
	}

	public uint GetDepth()
	{
		return this.depth;
	}

	public void SetDepth(uint value)
	{
		this.depth = value;
	}

	public uint GetStride()
	{
		return this.stride;
	}

	public void SetStride(uint value)
	{
		this.stride = value;
	}

	public uint GetAlignment()
	{
		return this.alignment;
	}

	public void SetAlignment(uint value)
	{
		this.alignment = value;
	}

	public uint GetPadding()
	{
		return this.padding;
	}

	public void SetPadding(uint value)
	{
		this.padding = value;
	}

	public uint GetReserved()
	{
		return this.reserved;
	}

	public void SetReserved(uint value)
	{
		this.reserved = value;
	}

	public ValueKind7 GetPrimaryLink()
	{
		return this.primaryLink;
	}

	public void SetPrimaryLink(ValueKind7 value)
	{
		this.primaryLink = value;
	}

	public ValueKind7 GetSecondaryLink()
	{
		return this.secondaryLink;
	}

	public void SetSecondaryLink(ValueKind7 value)
	{
		this.secondaryLink = value;
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string value)
	{
		this.label = value;
	}

	public uint GetChecksum()
	{
		return this.checksum;
	}

	public void SetChecksum(uint value)
	{
		this.checksum = value;
	}

	public uint GetSize()
	{
		return this.size;
	}

	public void SetSize(uint value)
	{
		this.size = value;
	}

	public uint GetOffset()
	{
		return this.offset;
	}

	public void SetOffset(uint value)
	{
		this.offset = value;
	}

	public uint GetCapacity()
	{
		return this.capacity;
	}

	public void SetCapacity(uint value)
	{
		this.capacity = value;
	}

	public uint GetLimit()
	{
		return this.limit;
	}

	public void SetLimit(uint value)
	{
		this.limit = value;
	}

	private uint flags;

	private uint width;

	private uint height;

	private uint depth;

	private uint stride;

	private uint alignment;

	private uint padding;

	private uint reserved;

	private ValueKind7 primaryLink;

	private ValueKind7 secondaryLink;

	private string label;

	private uint checksum;

	private uint size;

	private uint offset;

	private uint capacity;

	private uint limit;
}
