/*
 * Holds one positioned piece of text for drawing. Bounds, text and colour go to the base, with
 * ColorValue.Empty as the second colour, and font metrics, two offsets, a label, a sequence number
 * and a linked element are kept here. All fields are readonly and set in the constructor. Accept
 * passes the element to the visitor's Visit overload for this type.
 */
using System.Drawing;

internal sealed class TextShapeElement : IElementNode
{
	private readonly FontMetrics fontInfo;

	private readonly float offsetX;

	private readonly float offsetY;

	private readonly string label;

	private readonly int sequence;

	private readonly LinkedElement relatedItem;

	public TextShapeElement(string text, RectangleF bounds, FontMetrics fontInfo, float offsetX, float offsetY, string label, ColorValue color, int sequence, LinkedElement relatedItem)
		: base(bounds, text, color, ColorValue.Empty)
	{
		this.fontInfo = fontInfo;
		this.offsetX = offsetX;
		this.offsetY = offsetY;
		this.label = label;
		this.sequence = sequence;
		this.relatedItem = relatedItem;
	}

	public FontMetrics GetFontInfo()
	{
		return fontInfo;
	}

	public float GetOffsetX()
	{
		return offsetX;
	}

	public float GetOffsetY()
	{
		return offsetY;
	}

	public string GetLabel()
	{
		return label;
	}

	public int GetSequence()
	{
		return sequence;
	}

	public LinkedElement GetRelatedItem()
	{
		return relatedItem;
	}

	public override void Accept(IElementVisitor visitor)
	{
		visitor.Visit(this);
	}
}
