/// <summary>
/// Holds a cell range as a left and top origin with a width and height, starting as one cell; only
/// width and height can change later. ToDisplayString converts it to inclusive corners, so left 2,
/// top 3, width 3, height 1 gives corners (2,3) and (4,3). FormatBounds writes a single address
/// when both corners match, and otherwise two addresses joined by a separator from StringTable.
/// </summary>
internal sealed class BoundsRectangle
{
	internal BoundsRectangle(int left, int top)
	{
		this.SetLeft(left);
		this.SetTop(top);
		this.SetWidth(1);
		this.SetHeight(1);
	}

	internal static string FormatBounds(int left, int top, int right, int bottom)
	{
		if (left == right && top == bottom)
		{
			return CellAddressFormatter.ToCellAddress(left, top);
		}
		return CellAddressFormatter.ToCellAddress(left, top) + StringTable.cgza(1247032332) + CellAddressFormatter.ToCellAddress(right, bottom);
	}

	internal string ToDisplayString()
	{
		return BoundsRectangle.FormatBounds(this.GetLeft(), this.GetTop(), this.GetLeft() + this.GetWidth() - 1, this.GetTop() + this.GetHeight() - 1);
	}

	internal int GetLeft()
	{
		return this.left;
	}

	private void SetLeft(int value)
	{
		this.left = value;
	}

	internal int GetTop()
	{
		return this.top;
	}

	private void SetTop(int value)
	{
		this.top = value;
	}

	internal int GetWidth()
	{
		return this.width;
	}

	internal void SetWidth(int value)
	{
		this.width = value;
	}

	internal int GetHeight()
	{
		return this.height;
	}

	internal void SetHeight(int value)
	{
		this.height = value;
	}

	private int left;

	private int top;

	private int width;

	private int height;
}
