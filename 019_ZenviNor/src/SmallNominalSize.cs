/// <summary>
/// An ItemKindBase whose nominal value is the constant 181.
/// </summary>
internal sealed class SmallNominalSize : ItemKindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetNominalValue()
	{
		return 181.0;
	}
}
