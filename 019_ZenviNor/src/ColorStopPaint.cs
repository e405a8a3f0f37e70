/*
 * A colour source that stores a brush kind, an alpha byte and float colour components; it reports
 * kind 11, a dashed pen, and its stored brush as the brush source.
 */
using ZenviNor;

internal sealed class ColorStopPaint : ColorSource
{
	private DrawableKind brush;

	private byte alpha;

	private float[] components;

	internal DrawableKind GetBrush()
	{
		return brush;
	}

	internal void SetBrush(DrawableKind value)
	{
		brush = value;
	}

	internal byte GetAlpha()
	{
		return alpha;
	}

	internal void SetAlpha(byte value)
	{
		alpha = value;
	}

	internal float[] GetComponents()
	{
		return components;
	}

	internal void SetComponents(float[] value)
	{
		components = value;
	}

	internal int GetComponentCount()
	{
		return 3;
	}

	internal override int GetEmptyArgb()
	{
		// Scales the first three components by 255 and truncates, so 0.5 gives 127; alpha is fixed
		// at 255 rather than taken from the alpha field.
		return Color.FromArgb(255, (int)(GetComponents()[0] * 255f), (int)(GetComponents()[1] * 255f), (int)(GetComponents()[2] * 255f)).ToArgb();
	}

	internal override DrawableKind CreateBrushSource()
	{
		return GetBrush();
	}

	internal override DashStyle CreatePen()
	{
		return DashStyle.Dash;
	}

	internal override byte GetKind()
	{
		return 11;
	}
}
