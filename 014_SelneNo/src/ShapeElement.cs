/*
 * Extends an image element with text lines and image surfaces. The factory's builder creates them
 * and LayoutItem places them; the element can also clone itself from its width, padding and
 * factory.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

internal partial class ShapeElement : ImageElement
{
	[SpecialName]
	public override SizeF GetSize()
	{
		return new SizeF(width, GetHeight());
	}

	public virtual SpacedTextLine AddTextLine(float spacing, FloatQuad2 transform)
	{
		SpacedTextLine line = ShapeFactory2.GetBuilder().CreateTextLine(transform, spacing, this);
		LayoutItem(line);
		return line;
	}

	public virtual ImageSurface CreateFromImage(System.Drawing.Image image, FloatQuad2 matrix)
	{
		ImageSurface pattern = ShapeFactory2.GetBuilder().CreateSurface(image, matrix);
		LayoutItem(pattern);
		return pattern;
	}

	public override ImageElement Clone()
	{
		// The clone gets the location and, when present, the metadata; none of the laid-out items
		// are added to it.
		ShapeElement copy = new ShapeElement(width, Padding(), ShapeFactory2);
		copy.Location(Location());
		if (GetMetadata() != null)
		{
			copy.SetMetadata(GetMetadata());
		}
		return copy;
	}
}
