/// <summary>
/// Holds a box as four integer edges (left, top, right, bottom), with value equality, hashing and
/// conversion to integer and floating rectangles.
/// </summary>
internal sealed class GridBox : ShallowCloneable
{
	private int left;

	private int top;

	private int right;

	private int bottom;

	internal GridBox(int left, int top, int right, int bottom)
	{
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
	}

	public int GetX()
	{
		return left;
	}

	public void SetX(int value)
	{
		left = value;
	}

	public int GetY()
	{
		return top;
	}

	public void SetY(int value)
	{
		top = value;
	}

	/// <summary>
	/// Returns the right edge, not a width; GetExtentX gives right minus left. For example, edges
	/// (10, 20, 30, 50) give GetWidth 30 and GetExtentX 20.
	/// </summary>
	public int GetWidth()
	{
		return right;
	}

	public void SetWidth(int value)
	{
		right = value;
	}

	/// <summary>
	/// Returns the bottom edge, not a height; GetExtentY gives bottom minus top.
	/// </summary>
	public int GetHeight()
	{
		return bottom;
	}

	public void SetHeight(int value)
	{
		bottom = value;
	}

	public int GetExtentX()
	{
		return right - left;
	}

	public int GetExtentY()
	{
		return bottom - top;
	}

	public IntRectangle ToRectangle()
	{
		return IntRectangle.FromEdges(left, top, right, bottom);
	}

	internal FloatRect ToRectangleBlock()
	{
		return (FloatRect)ToRectangle();
	}

	protected bool IsSameGrid(GridBox other)
	{
		if (left == other.left && top == other.top && right == other.right)
		{
			return bottom == other.bottom;
		}
		return false;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-922805119), left, top, right, bottom);
	}

	/// <summary>
	/// Equality requires the exact same runtime type, so an instance of a derived type never equals
	/// a GridBox with the same edges.
	/// </summary>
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
		return IsSameGrid((GridBox)obj);
	}

	/// <summary>
	/// Combines all four edges with multiply-by-397 and XOR, so equal boxes always give equal
	/// hashes.
	/// </summary>
	public override int GetHashCode()
	{
		int num = left * 397;
		int num2 = (num ^ top) * 397;
		return (num2 ^ right) * 397 ^ bottom;
	}
}
