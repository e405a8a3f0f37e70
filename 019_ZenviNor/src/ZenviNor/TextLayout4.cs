/*
 * Exposes inherited flag 14 as a clip flag and the inherited flag byte as alignment, and holds a
 * bounds array by reference.
 */
namespace ZenviNor;

internal sealed class TextLayout4 : ShapeBase3
{
	private RectangleF[] bounds;

	public bool GetClipFlag()
	{
		return HasFlag(14);
	}

	public void SetClipFlag(bool value)
	{
		SetFlag(14, value);
	}

	public byte GetAlignment()
	{
		return GetFlagByte();
	}

	public void SetAlignment(byte value)
	{
		SetFlagByte(value);
	}

	public RectangleF[] GetBoundsArray()
	{
		return bounds;
	}

	public void SetBoundsArray(RectangleF[] value)
	{
		bounds = value;
	}
}
