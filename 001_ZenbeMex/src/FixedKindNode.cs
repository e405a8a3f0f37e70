/// <summary>
/// A TokenizerBase over a property map whose Kind is always PropertyValue2.Fixed.
/// </summary>
internal sealed class FixedKindNode : TokenizerBase
{
	public FixedKindNode(IPropertyMap properties)
		: base(properties)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override PropertyValue2 Kind()
	{
		return PropertyValue2.Fixed;
	}
}
