/*
 * Holds text rendering, smoothing and interpolation modes for a renderer. They start as
 * SingleBitPerPixelGridFit text with Default smoothing and interpolation, and each can be changed
 * independently through its setter.
 */
using ZenviNor;

internal sealed class RenderSettings4
{
	private TextRenderingHint textRenderingHint;

	private SmoothingMode smoothingMode;

	private InterpolationMode interpolationMode;

	public RenderSettings4()
	{
		textRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
		smoothingMode = SmoothingMode.Default;
		interpolationMode = InterpolationMode.Default;
	}

	public TextRenderingHint GetTextRenderingHint()
	{
		return textRenderingHint;
	}

	public void SetTextRenderingHint(TextRenderingHint value)
	{
		textRenderingHint = value;
	}

	public SmoothingMode GetSmoothingMode()
	{
		return smoothingMode;
	}

	public void SetSmoothingMode(SmoothingMode value)
	{
		smoothingMode = value;
	}

	public InterpolationMode GetInterpolationMode()
	{
		return interpolationMode;
	}

	public void SetInterpolationMode(InterpolationMode value)
	{
		interpolationMode = value;
	}
}
