/// <summary>
/// Pairs a GradientBrush with bounds fixed at construction as the union of the given area and
/// BoundsCalculator.ejfk's bounds for the brush: area (0,0,10,10) with brush bounds (5,5,10,10)
/// gives (0,0,15,15).
/// </summary>
internal sealed class ShapeBoundsInfo
{
	private readonly GradientBrush shape;

	private readonly System.Drawing.RectangleF bounds;

	internal ShapeBoundsInfo(GradientBrush shape, System.Drawing.RectangleF area)
	{
		this.shape = shape;
		BoundsCalculator calculator = new BoundsCalculator();
		System.Drawing.RectangleF shapeBounds = calculator.ejfk(shape);
		bounds = System.Drawing.RectangleF.Union(area, shapeBounds);
	}

	public GradientBrush GetShape()
	{
		return shape;
	}

	public System.Drawing.RectangleF GetBounds()
	{
		return bounds;
	}
}
