/// <summary>
/// Supplies a default drawing scale of 3 and the Bold font style.
/// </summary>
internal sealed class BoldSpacingStyle : CommandFactoryBase
{
	internal override double DefaultDrawingScale
	{
		get { return 3; }
	}

	internal override FontStyle3 CreateUnit()
	{
		return FontStyle3.Bold;
	}
}
