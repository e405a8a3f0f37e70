/// <summary>
/// Supplies default layout values in bytes: 4-byte offsets, 2-byte counts, 4-byte alignment and a
/// 12-byte stride, all little-endian. Subclasses can override each value.
/// </summary>
internal abstract class ByteLayout
{
	protected ByteLayout()
	{
	}

	protected internal virtual byte GetOffsetBytes()
	{
		return 4;
	}

	protected internal virtual byte GetCountBytes()
	{
		return 2;
	}

	protected internal virtual byte GetAlignBytes()
	{
		return 4;
	}

	protected internal virtual byte GetStrideBytes()
	{
		return 12;
	}

	protected internal virtual ByteOrder GetByteOrder()
	{
		return ByteOrder.LittleEndian;
	}
}
