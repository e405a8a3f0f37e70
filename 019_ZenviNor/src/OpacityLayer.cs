using ZenviNor;

/// <summary>
/// A scanline fill that paints the whole area as one rectangle when alpha is unused. Otherwise it
/// accepts only pixels whose top ARGB byte is nonzero, so 0x00FF0000 is rejected.
/// </summary>
internal sealed class OpacityLayer : ScanlineFillBase
{
	protected override bool TryFillDirect()
	{
		return !usesAlpha;
	}

	protected override void FillDirect(Rectangle area)
	{
		new CommandRecorder(canvas).DrawRectangle(new ColorWrapper(ZenviNor.Color.FromArgb(fillColor)), area);
	}

	protected sealed override bool TryMapIndex(int argb, out byte alpha)
	{
		if ((alpha = (byte)(argb >> 24)) > 0 || !usesAlpha)
		{
			return true;
		}
		return false;
	}
}
