/// <summary>
/// Plain holder for a record's short kind, a ReferenceBlock anchor, a StyleData style and Int16
/// width, height, depth, X, Y and Z offsets, scale, rotation and flags. Each field has a Get/Set
/// pair with no checks or conversion. Setters store values exactly as given, so reference fields
/// can be null and numeric fields accept any short value, including negatives. Fields are null or 0
/// until set, and nothing in this class links one field to another.
/// </summary>
internal sealed class RecordHeader : ContextBase
{
	private short kind;

	private ReferenceBlock anchor;

	private StyleData style;

	private short width;

	private short height;

	private short depth;

	private short offsetX;

	private short offsetY;

	private short offsetZ;

	private short scale;

	private short rotation;

	private short flags;

	public short GetKind()
	{
		return kind;
	}

	public void SetKind(short value)
	{
		kind = value;
	}

	public ReferenceBlock GetAnchor()
	{
		return anchor;
	}

	public void SetAnchor(ReferenceBlock value)
	{
		anchor = value;
	}

	public StyleData GetStyle()
	{
		return style;
	}

	public void SetStyle(StyleData value)
	{
		style = value;
	}

	public short GetWidth()
	{
		return width;
	}

	public void SetWidth(short value)
	{
		width = value;
	}

	public short GetHeight()
	{
		return height;
	}

	public void SetHeight(short value)
	{
		height = value;
	}

	public short GetDepth()
	{
		return depth;
	}

	public void SetDepth(short value)
	{
		depth = value;
	}

	public short GetOffsetX()
	{
		return offsetX;
	}

	public void SetOffsetX(short value)
	{
		offsetX = value;
	}

	public short GetOffsetY()
	{
		return offsetY;
	}

	public void SetOffsetY(short value)
	{
		offsetY = value;
	}

	public short GetOffsetZ()
	{
		return offsetZ;
	}

	public void SetOffsetZ(short value)
	{
		offsetZ = value;
	}

	public short GetScale()
	{
		return scale;
	}

	public void SetScale(short value)
	{
		scale = value;
	}

	public short GetRotation()
	{
		return rotation;
	}

	public void SetRotation(short value)
	{
		rotation = value;
	}

	public short GetFlags()
	{
		return flags;
	}

	public void SetFlags(short value)
	{
		flags = value;
	}
}
