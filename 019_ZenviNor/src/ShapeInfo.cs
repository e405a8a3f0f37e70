/*
 * Plain holder for a shape's bounds, pen, thickness, opacity and handle array. Getters return the
 * stored values, and setters replace them without checks.
 */
using Rectangle = global::ZenviNor.Rectangle;

internal sealed class ShapeInfo : ShapeBase2
{
	private Rectangle bounds;
	private Pen2 style;
	private float thickness, opacity;
	/// <summary>
	/// The array is stored and returned by reference, so changes made through it are seen by every
	/// holder.
	/// </summary>
	private ShapeState3[] handles;

	public Rectangle Bounds()
	{
		return bounds;
	}
	public void SetBounds(Rectangle value)
	{
		bounds = value;
	}
	public Pen2 Style()
	{
		return style;
	}
	public void SetStyle(Pen2 value)
	{
		style = value;
	}
	public float Thickness()
	{
		return thickness;
	}
	public void SetThickness(float value)
	{
		thickness = value;
	}
	public float Opacity()
	{
		return opacity;
	}
	public void SetOpacity(float value)
	{
		opacity = value;
	}
	public ShapeState3[] Handles()
	{
		return handles;
	}
	public void SetHandles(ShapeState3[] value)
	{
		handles = value;
	}
}
