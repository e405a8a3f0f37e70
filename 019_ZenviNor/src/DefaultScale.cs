/// <summary>
/// Item kind whose value is the constant 39.0, independent of any state.
/// </summary>
internal sealed class DefaultScale : ItemKindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double GetValue()
	{
		return 39.0;
	}
}
