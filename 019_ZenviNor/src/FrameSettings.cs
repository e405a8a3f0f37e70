/*
 * Stores bounds, a Pen2 pivot, two scale factors and a ShapeState3 value on top of ShapeBase2,
 * with plain getters and setters that perform no checks, so scale values of zero or below are kept
 * as given.
 */
using ZenviNor;

internal sealed class FrameSettings : ShapeBase2
{
	private Rectangle bounds;

	private Pen2 pivot;

	private float scaleX;

	private float scaleY;

	private ShapeState3 material;

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	public Pen2 GetPivot()
	{
		return pivot;
	}

	public void SetPivot(Pen2 value)
	{
		pivot = value;
	}

	public float GetScaleX()
	{
		return scaleX;
	}

	public void SetScaleX(float value)
	{
		scaleX = value;
	}

	public float GetScaleY()
	{
		return scaleY;
	}

	public void SetScaleY(float value)
	{
		scaleY = value;
	}

	public ShapeState3 GetMaterial()
	{
		return material;
	}

	public void SetMaterial(ShapeState3 value)
	{
		material = value;
	}
}
