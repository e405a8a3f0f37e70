/// <summary>
/// Mutable record of a segment's length, kind, offset, limit, position, flags and values, filled in
/// through setters. SetKind splits a packed short: the low six bits are the kind, flagged needs bit
/// 0x40, and marked needs both 0x40 and 0x10. For example, 0x55 gives kind 21 with flagged and
/// marked both true. SetKindValue stores the kind without masking, and the arrays are kept by
/// reference.
/// </summary>
internal sealed class SegmentHeader
{
	private int length;

	private int kind;

	private bool flagged;

	private bool marked;

	private int offset;

	private short[] flags;

	private int[] values;

	private int limit;

	private int position;

	public SegmentHeader()
	{
	}

	public void SetLength(int value)
	{
		length = value;
	}

	public void SetKind(short value)
	{
		kind = value & 0x3F;
		flagged = (value & 0x40) == 64;
		marked = (value & 0x50) == 80;
	}

	public void SetOffset(int value)
	{
		offset = value;
	}

	public void SetFlags(short[] value)
	{
		flags = value;
	}

	public void SetValues(int[] value)
	{
		values = value;
	}

	public int[] GetValues()
	{
		return values;
	}

	public int GetKind()
	{
		return kind;
	}

	public int GetLength()
	{
		return length;
	}

	public bool IsFlaggedSet()
	{
		return flagged;
	}

	public bool IsMarkedSet()
	{
		return marked;
	}

	public int GetOffset()
	{
		return offset;
	}

	public short[] GetFlags()
	{
		return flags;
	}

	public int GetLimit()
	{
		return limit;
	}

	public void SetLimit(int value)
	{
		limit = value;
	}

	public void SetPosition(int value)
	{
		position = value;
	}

	public void SetKindValue(int value)
	{
		kind = value;
	}

	public int GetPosition()
	{
		return position;
	}
}
