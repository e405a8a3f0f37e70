/// <summary>
/// Chooses a renderer by width: FloatStrokeRenderer for a nonzero width, and NoOpHandler2 when
/// MathUtil.IsZero reports zero.
/// </summary>
internal abstract class StrokeRenderer
{
	public static StrokeRenderer CreateForWidth(float width)
	{
		if (!MathUtil.IsZero(width))
		{
			return new FloatStrokeRenderer(width);
		}
		return new NoOpHandler2();
	}

	public abstract void Draw(IPoint start, IPoint end, DrawingContext context);

	public abstract bool IsVisible();
}
