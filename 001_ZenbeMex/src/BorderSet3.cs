/*
 * Wraps a BorderCollection and returns its four sides, alongside two values held only by this
 * instance: a rectangle that starts empty and is stored by SetBounds and read by GetBounds, and a
 * highlight flag. IsFloating delegates to the collection's fcrf.
 */
using System.Drawing;
using ZenbeMex;

internal sealed class BorderSet3
{
	private readonly BorderCollection borders;
	private RectangleF point = RectangleF.Empty;
	private bool drewBorder;

	internal BorderSet3(BorderCollection borders)
	{
		this.borders = borders;
	}

	internal Border LeftBorder()
	{
		return borders.Left;
	}

	internal Border RightBorder()
	{
		return borders.Right;
	}

	internal Border TopBorder()
	{
		return borders.Top;
	}

	internal Border BottomBorder()
	{
		return borders.Bottom;
	}

	internal RectangleF GetBounds()
	{
		return point;
	}

	internal void SetBounds(RectangleF cell)
	{
		point = cell;
	}

	internal bool IsHighlighted()
	{
		return drewBorder;
	}

	internal void SetHighlighted(bool drewBorder)
	{
		this.drewBorder = drewBorder;
	}

	internal bool IsFloating()
	{
		return borders.fcrf();
	}
}
