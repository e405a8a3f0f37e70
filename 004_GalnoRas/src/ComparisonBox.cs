/*
 * Holds a box rectangle anchored at the origin plus a tolerance, and converts rectangles into that
 * box's frame through a geometry renderer chosen by alignment.
 */
using GalnoRas.Comparison.Result;

internal sealed class ComparisonBox : IRectangleHolder
{
	private Rectangle _bounds;
	private float _tolerance;
	internal IRectangleGeometry Renderer;

	public ComparisonBox(float width, float height)
	{
		SetBounds(new Rectangle(0f, 0f, width, height));
		Renderer = new RectangleTransform(GetBounds());
	}

	public Rectangle GetBounds()
	{
		return this._bounds;
	}

	public void SetBounds(Rectangle bounds)
	{
		this._bounds = bounds;
	}

	public float GetTolerance()
	{
		return this._tolerance;
	}

	public void SetTolerance(float tolerance)
	{
		this._tolerance = tolerance;
	}

	public Rectangle Transform(Rectangle rectangle, BoxAlignment alignment)
	{
		// The current bounds are pushed into the renderer before every conversion, so a SetBounds
		// call made after construction still takes effect.
		Renderer.__n44641485a15817ee963aeba3(GetBounds());
		Rectangle result;
		switch (alignment)
		{
			case BoxAlignment.Center:
				result = Renderer.ToCenterOrigin(rectangle);
				break;
			case BoxAlignment.BottomLeft:
				result = Renderer.FlipY(rectangle);
				break;
			case BoxAlignment.TopLeft:
				result = Renderer.__n9f42edea99231e0d616c6f9a(rectangle);
				break;
			case BoxAlignment.Page:
				result = Renderer.ConvertFromPage(rectangle, GetTolerance());
				break;
			// An unlisted alignment returns the input rectangle unchanged. Only Page uses the
			// tolerance, which stays 0 until SetTolerance is called.
			default:
				result = rectangle;
				break;
		}

		return result;
	}
}
