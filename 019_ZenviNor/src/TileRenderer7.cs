/*
 * Renders a bitmap texture as a drawing node. The parsed drawing is cached by a hash of the pixel
 * data, then wrapped in a new node whose transform maps a 21600-unit square onto the texture's
 * origin and size. When the texture has a palette, the palette first crops that square.
 */
using System.Collections;

internal sealed class TileRenderer7
{
	private readonly Hashtable cache;

	public TileRenderer7()
	{
		cache = new Hashtable();
	}

	public VisitableNode2 Render(BitmapTexture texture, BoolState state)
	{
		int key = Margins4.ComputeHash(texture.GetPixelData(), null);
		VisitableNode2 node = (VisitableNode2)cache[key];
		if (node == null)
		{
			node = DrawingBuilder.LoadFromBytes(texture.GetPixelData(), new FloatPoint(21600f, 21600f), state);
			cache[key] = node;
		}
		VisitableNode2 result = new VisitableNode2();
		result.AddChild(node);
		FloatRect bounds = new FloatRect(0f, 0f, 21600f, 21600f);
		if (!Margins4.IsNullOrZero(texture.GetPalette()))
		{
			bounds = texture.GetPalette().CropRectangle(bounds);
			result.SetNestedEntity(ShapeGroup.FromBounds(bounds));
		}
		result.SetCurrent(new Transform2());
		result.GetCurrent().ayog(texture.GetOrigin().eqit(), texture.GetOrigin().eqiv(), MatrixOrder.Prepend);
		// The three steps are prepended, so points are first shifted by the crop's corner, then
		// scaled, then moved to the origin; a crop 10800 wide drawn 200 wide scales x by
		// 200/10800.
		result.GetCurrent().ayof(texture.GetSize().GetX() / bounds.GetWidth(), texture.GetSize().GetY() / bounds.GetHeight(), MatrixOrder.Prepend);
		result.GetCurrent().ayog(-bounds.GetX(), -bounds.GetY(), MatrixOrder.Prepend);
		result.__n1a9b0bd862eb76e6276ccbde(texture.GetValue());
		return result;
	}
}
