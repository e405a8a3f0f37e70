/*
 * Holds text and its drawing settings; the layout bounds start empty and the colour starts black.
 */
using System.Drawing;

internal sealed class TextLayout6
{
	public RectangleF LayoutBounds = Rectangle.Empty;

	public RectangleF Bounds;

	public string Text;

	public int Alignment;

	public Font Font;

	public Color TextColor = Color.Black;

	public StringFormat Format;

	internal bool Wrap;
}
