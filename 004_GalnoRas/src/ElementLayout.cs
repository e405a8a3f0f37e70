/*
 * Holds an element's layout state: an owning LayoutMetrics2, a z-order, an ImageRenderer style,
 * and outer and content rectangles, exposed through plain getters and setters with no validation.
 */
using System.Drawing;

internal class ElementLayout
{
	private LayoutMetrics2 owner;

	private int zOrder;

	private ImageRenderer style;

	/// <summary>
	/// Both rectangles start as RectangleF.Empty until a setter assigns them.
	/// </summary>
	private RectangleF bounds = RectangleF.Empty;

	private RectangleF contentBounds = RectangleF.Empty;

	internal LayoutMetrics2 GetOwner()
	{
		return owner;
	}

	internal void SetOwner(LayoutMetrics2 value)
	{
		owner = value;
	}

	internal RectangleF GetBounds()
	{
		return bounds;
	}

	internal void SetBounds(RectangleF value)
	{
		bounds = value;
	}

	internal RectangleF GetContentBounds()
	{
		return contentBounds;
	}

	internal void SetContentBounds(RectangleF value)
	{
		contentBounds = value;
	}

	internal int GetZOrder()
	{
		return zOrder;
	}

	internal void SetZOrder(int value)
	{
		zOrder = value;
	}

	internal ImageRenderer GetStyle()
	{
		return style;
	}

	internal void SetStyle(ImageRenderer value)
	{
		style = value;
	}
}
