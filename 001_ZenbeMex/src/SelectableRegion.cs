/*
 * Element node holding bounds, text, two colours and a fixed anchor point. It adds a highlight
 * flag that starts false and can be changed. Accept dispatches to the visitor's abhy overload.
 */
using System.Drawing;

internal sealed class SelectableRegion : IElementNode
{
	private bool isHighlighted;

	private readonly PointF anchorPoint;

	public SelectableRegion(RectangleF bounds, string text, ColorValue foreground, ColorValue background, PointF anchorPoint) : base(bounds, text, foreground, background)
	{
		this.anchorPoint = anchorPoint;
	}

	public override void Accept(IElementVisitor visitor)
	{
		visitor.abhy(this);
	}

	public bool IsHighlighted()
	{
		return this.isHighlighted;
	}

	public void IsHighlighted(bool value)
	{
		this.isHighlighted = value;
	}

	public PointF GetAnchorPoint()
	{
		return this.anchorPoint;
	}
}
