/*
 * Level and the hidden and enabled switches live in the base class's flag storage, as the flag
 * byte and flag numbers 14 and 11. Line width and the point array are plain fields.
 */
using ZenviNor;

internal sealed class TextStyleSettings : ShapeBase3
{
	private float lineWidth;

	private PointF[] points;

	public byte GetLevel()
	{
		return GetFlagByte();
	}

	public void SetLevel(byte value)
	{
		SetFlagByte(value);
	}

	public bool GetIsHidden()
	{
		return HasFlag(14);
	}

	public void SetIsHidden(bool value)
	{
		SetFlag(14, value);
	}

	public bool GetIsEnabled()
	{
		return HasFlag(11);
	}

	public void SetIsEnabled(bool value)
	{
		SetFlag(11, value);
	}

	public float GetLineWidth()
	{
		return this.lineWidth;
	}

	public void SetLineWidth(float value)
	{
		lineWidth = value;
	}

	public PointF[] GetPoints()
	{
		return this.points;
	}

	public void SetPoints(PointF[] value)
	{
		points = value;
	}
}
