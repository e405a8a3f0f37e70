/// <summary>
/// Sets the default drawing scale to 6 and overrides nothing else.
/// </summary>
internal sealed class SixSpacingStyle : ItemKindBase
{
	internal override double DefaultDrawingScale
	{
		get { return 6; }
	}
}
