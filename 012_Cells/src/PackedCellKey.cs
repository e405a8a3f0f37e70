/*
 * Value key pairing an integer index with a flags byte. Equality, the == and != operators, the
 * hash code and ToString all use only the index.
 */
using System.Diagnostics;
using System.Drawing.Imaging;

internal struct PackedCellKey
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int index;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte flags;

	public PackedCellKey(int index, byte flags)
		: this()
	{
		SetIndex(index);
		// Flags are readonly and set only here, while SetIndex can still change the index
		// afterwards.
		this.flags = flags;
	}

	[Layout]
	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	[Layout]
	public byte GetFlags()
	{
		return flags;
	}

	public override bool Equals(object obj)
	{
		if (obj is PackedCellKey)
		{
			PackedCellKey other = (PackedCellKey)obj;
			return IsSameKey(other);
		}
		return false;
	}

	/// <summary>
	/// Keys with the same index but different flags compare equal, e.g. (5, 1) == (5, 2).
	/// </summary>
	public bool IsSameKey(PackedCellKey other)
	{
		return other.GetIndex() == GetIndex();
	}

	public static bool operator ==(PackedCellKey left, PackedCellKey right)
	{
		return left.IsSameKey(right);
	}

	public static bool operator !=(PackedCellKey left, PackedCellKey right)
	{
		return !(left == right);
	}

	public override int GetHashCode()
	{
		return GetIndex().GetHashCode();
	}

	public override string ToString()
	{
		return GetIndex().ToString();
	}
}
