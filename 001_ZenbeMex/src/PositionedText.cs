/*
 * Layout element for a piece of text with bounds, colour and name, passed to the base as the first
 * colour plus ColorValue.azgt. It also stores the text, its language and a z-order, and hands
 * itself to a visitor through abhy.
 */
using System.Drawing;
using ZenbeMex.Layout;

internal sealed class PositionedText : IElementNode
{
	private readonly string text;

	private readonly string language;

	private readonly int zOrder;

	public PositionedText(string name, RectangleF bounds, string text, string language, ColorValue color, int zOrder)
		: base(bounds, name, color, ColorValue.azgt)
	{
		this.text = text;
		this.language = language;
		this.zOrder = zOrder;
	}

	public string GetText()
	{
		return text;
	}

	public string GetLanguage()
	{
		return language;
	}

	public int GetZOrder()
	{
		return zOrder;
	}

	public override void Accept(IElementVisitor visitor)
	{
		visitor.abhy(this);
	}
}
