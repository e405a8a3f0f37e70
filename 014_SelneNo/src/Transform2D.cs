/// <summary>
/// A FilterPrimitive holding five plain values: left, top, scale, count and a BrushStyle. Each
/// value has a getter and a setter that store or return the field directly, with no checks or
/// conversion.
/// </summary>
internal sealed class Transform2D : FilterPrimitive
{
	private float left;

	private float top;

	private float scale;

	private int count;

	private BrushStyle style;

	public float GetLeft()
	{
		return left;
	}

	public void SetLeft(float value)
	{
		left = value;
	}

	public float GetTop()
	{
		return top;
	}

	public void SetTop(float value)
	{
		top = value;
	}

	public float GetScale()
	{
		return scale;
	}

	public void SetScale(float value)
	{
		scale = value;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public BrushStyle GetStyle()
	{
		return style;
	}

	public void SetStyle(BrushStyle value)
	{
		style = value;
	}
}
