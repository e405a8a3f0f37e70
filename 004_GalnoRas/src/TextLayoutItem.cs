/*
 * Holds text placed on a page. The base receives the bounds, text, color and an empty second
 * color, and this class keeps the font, page size, format and page number.
 */
using System.Drawing;

internal sealed class TextLayoutItem : RedactionRegion
{
	private readonly SizedFont layout;

	private readonly float width;

	private readonly float height;

	private readonly string label;

	private readonly int index;

	public TextLayoutItem(string text, RectangleF bounds, SizedFont font, float pageWidth, float pageHeight, string format, ArgbColor3 color, int pageNumber)
		: base(bounds, text, color, ArgbColor3.Empty)
	{
		layout = font;
		width = pageWidth;
		height = pageHeight;
		label = format;
		index = pageNumber;
	}

	public SizedFont GetLayout()
	{
		return layout;
	}

	public float GetWidth()
	{
		return width;
	}

	public float GetHeight()
	{
		return height;
	}

	public string GetLabel()
	{
		return label;
	}

	public int GetIndex()
	{
		return index;
	}

	/// <summary>
	/// The visitor's Visit overload is chosen by the static type TextLayoutItem here.
	/// </summary>
	public override void Accept(NodeVisitor visitor)
	{
		visitor.Visit(this);
	}
}
