/// <summary>
/// Mutable pair of an unsigned width and height, with value equality on both. ToPoint casts each
/// value to int, so 3000000000 becomes -1294967296. GetHashCode multiplies the width by 397 and
/// XORs in the height in unsigned arithmetic before casting the result to int.
/// </summary>
internal sealed class PairSize : ShallowCloneable
{
	private uint width;

	private uint height;

	internal PairSize(uint width, uint height)
	{
		this.width = width;
		this.height = height;
	}

	public uint GetWidth()
	{
		return width;
	}

	public void SetWidth(uint value)
	{
		width = value;
	}

	public uint GetHeight()
	{
		return height;
	}

	public void SetHeight(uint value)
	{
		height = value;
	}

	public PixelPoint ToPoint()
	{
		return new PixelPoint((int)this.width, (int)height);
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-922805124), this.width, height);
	}

	protected bool IsEqualTo(PairSize other)
	{
		if (width == other.width)
		{
			return height == other.height;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((PairSize)obj);
	}

	public override int GetHashCode()
	{
		return (int)(this.width * 397 ^ height);
	}
}
