/// <summary>
/// Holds a header record with size, format version, row and column counts and a palette, with value
/// equality over all five fields; the size setter accepts only 32 and the version setter only 1,
/// while counts and palette take any value.
/// </summary>
internal sealed class IndexedHeader : RecordBase7
{
	private uint headerSize;
	private uint formatVersion;
	private uint rowCount;
	private uint columnCount;
	private GridBox palette;

	internal uint GetHeaderSize()
	{
		return this.headerSize;
	}

	internal void SetHeaderSize(uint value)
	{
		// Any other size, such as 64, throws ArgumentOutOfRangeException and leaves the field
		// unchanged; a header whose size was never set keeps the default 0.
		if (value != 32)
		{
			throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923734961));
		}
		this.headerSize = value;
	}

	internal uint GetFormatVersion()
	{
		return this.formatVersion;
	}

	internal void SetFormatVersion(uint value)
	{
		if (value != 1)
		{
			throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923734956));
		}
		this.formatVersion = value;
	}

	internal uint GetRowCount()
	{
		return this.rowCount;
	}

	internal void SetRowCount(uint value)
	{
		this.rowCount = value;
	}

	internal uint GetColumnCount()
	{
		return this.columnCount;
	}

	internal void SetColumnCount(uint value)
	{
		this.columnCount = value;
	}

	internal GridBox GetPalette()
	{
		return this.palette;
	}

	internal void SetPalette(GridBox value)
	{
		this.palette = value;
	}

	protected bool IsEqualTo(IndexedHeader other)
	{
		// The palette is compared with static Equals, so two null palettes match.
		return this.headerSize == other.headerSize && this.formatVersion == other.formatVersion && this.rowCount == other.rowCount &&
			   this.columnCount == other.columnCount && Equals(this.palette, other.palette);
	}

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(null, obj))
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj.GetType() != this.GetType())
		{
			return false;
		}
		return IsEqualTo((IndexedHeader)obj);
	}

	public override int GetHashCode()
	{
		unchecked
		{
			// Multiply-and-xor over the same fields Equals compares; unchecked lets the products
			// wrap, so size 32 and version 1 give 32*397 ^ 1 = 12705 before the counts are mixed
			// in.
			int hashCode = (int)this.headerSize;
			hashCode = (hashCode * 397) ^ (int)this.formatVersion;
			hashCode = (hashCode * 397) ^ (int)this.rowCount;
			hashCode = (hashCode * 397) ^ (int)this.columnCount;
			hashCode = (hashCode * 397) ^ (this.palette != null ? this.palette.GetHashCode() : 0);
			return hashCode;
		}
	}
}
