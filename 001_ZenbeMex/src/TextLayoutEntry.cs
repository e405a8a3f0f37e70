/*
 * Holds a text string with its font, bounds and style; its fields are set only in the constructor
 * and are read back through getters.
 */
using System.Drawing;

internal sealed class TextLayoutEntry
{
	private readonly string text;

	private readonly ImageFormat3 font;

	private readonly RectangleF bounds;

	private readonly ShapeGroup style;

	internal TextLayoutEntry(string entryText, ImageFormat3 entryFont, RectangleF entryBounds, ShapeGroup entryStyle)
	{
		text = entryText;
		font = entryFont;
		bounds = entryBounds;
		style = entryStyle;
	}

	internal string GetText()
	{
		return text;
	}

	internal ImageFormat3 GetFont()
	{
		return font;
	}

	internal RectangleF GetBounds()
	{
		return bounds;
	}

	internal ShapeGroup GetStyle()
	{
		return style;
	}
}
