/// <summary>
/// An ElementFactory2 whose CreateElement always yields BlockKind.None.
/// </summary>
internal sealed class DefaultUnitSetting : ElementFactory2
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override BlockKind CreateElement()
	{
		return BlockKind.None;
	}
}
