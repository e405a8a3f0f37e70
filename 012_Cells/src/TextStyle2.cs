/*
 * Holds a text colour, a size and an outline CellColor behind plain properties. HasSameAppearance
 * treats two styles as alike when their sizes match and the A, R, G and B bytes of their colours
 * match. The outline is not compared, and colours differing only in name still count as equal.
 */
using System.Drawing;

internal sealed class TextStyle2 : ITextStyle
{
	private Color textColor;

	private float size;

	private CellColor outline;

	public Color TextColor
	{
		get
		{
			return this.textColor;
		}
		set
		{
			this.textColor = value;
		}
	}

	public CellColor Outline
	{
		get
		{
			return this.outline;
		}
		set
		{
			this.outline = value;
		}
	}

	public float Size
	{
		get
		{
			return this.size;
		}
		set
		{
			this.size = value;
		}
	}

	internal bool HasSameAppearance(TextStyle2 other)
	{
		// Sizes are compared exactly as floats, so 10 and 10.000001 count as different.
		if (this.Size != other.Size)
		{
			return false;
		}
		if (this.TextColor.A != other.TextColor.A)
		{
			return false;
		}
		if (this.TextColor.R != other.TextColor.R)
		{
			return false;
		}
		if (this.TextColor.G != other.TextColor.G)
		{
			return false;
		}
		if (this.TextColor.B != other.TextColor.B)
		{
			return false;
		}
		return true;
	}
}
