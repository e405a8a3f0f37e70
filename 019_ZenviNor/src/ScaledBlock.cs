/// <summary>
/// Block at an offset with data that also carries a scale factor fixed at construction. Its element
/// kind is always Scaled.
/// </summary>
internal sealed class ScaledBlock : ElementFactory2
{
	private double scale;

	internal ScaledBlock(long offset, byte[] data, double scale)
		: base(offset, data)
	{
		SetScale(scale);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override BlockKind CreateElement()
	{
		return BlockKind.Scaled;
	}

	internal double GetScale()
	{
		return scale;
	}

	private void SetScale(double value)
	{
		scale = value;
	}
}
