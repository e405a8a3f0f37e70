/*
 * Stores view state for a render object: an anchor option, a zoom factor limited to 0.1–400 and an
 * enabled flag, each read and written through paired methods. Both constructors start the zoom at
 * 0.1.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed partial class ViewSettings : RenderBase
{
	public ViewSettings()
	{
		zoomFactor = 0.1d;
	}

	internal ViewSettings(RenderContext a)
		: base(a)
	{
		zoomFactor = 0.1d;
	}

	[SpecialName]
	public override string DisplayName()
	{
		return KeyedText.kvo(-216364955);
	}

	[SpecialName]
	public override int TypeId()
	{
		return 1097092723;
	}

	public RenderOptions Anchor()
	{
		return anchor;
	}

	public void Anchor(RenderOptions a)
	{
		anchor = a;
	}

	public double Zoom()
	{
		return zoomFactor;
	}

	public void Zoom(double a)
	{
		// Both bounds are inclusive, so 0.1 and 400 are accepted, while 0.09 throws and leaves
		// zoomFactor unchanged.
		if (a < 0.1 || a > 400d)
		{
			throw new ArgumentException(KeyedText.kvo(-216364911));
		}
		zoomFactor = a;
	}

	public bool Enabled()
	{
		return isEnabled;
	}

	public void Enabled(bool a)
	{
		isEnabled = a;
	}
}
