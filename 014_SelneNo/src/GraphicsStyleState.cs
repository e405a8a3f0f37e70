/*
 * Holds the current fill, fill style, outline and order for a graphics style as plain fields; each
 * getter returns whatever the matching setter last stored, with no checks or defaults.
 */
using SelneNo.FileFormats.Cdr.Objects;
internal sealed class GraphicsStyleState
{
	private FontSpec fill;

	private CdrFill fillStyle;

	private CdrOutline outline;

	private int order;

	public FontSpec GetFill()
	{
		return fill;
	}

	public void SetFill(FontSpec value)
	{
		fill = value;
	}

	public CdrFill GetFillStyle()
	{
		return fillStyle;
	}

	public void SetFillStyle(CdrFill value)
	{
		fillStyle = value;
	}

	public CdrOutline GetOutline()
	{
		return outline;
	}

	public void SetOutline(CdrOutline value)
	{
		outline = value;
	}

	public int GetOrder()
	{
		return order;
	}

	public void SetOrder(int value)
	{
		order = value;
	}
}
