/// <summary>
/// An ItemKindBase whose nominal value is the constant 373.
/// </summary>
internal sealed class LargeNominalSize : ItemKindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetNominalValue()
	{
		return 373.0;
	}
}
