/// <summary>
/// Describes a property rule that is not inherited, has break kind PauseBefore and defaults to
/// zero. It resolves by node depth: depths 31, 32 and 23 give a NumericValue of the node's weight
/// with codes 14, 15 and 2, and any other depth throws ErrorFactory.UnexpectedValue.
/// </summary>
internal sealed class OpcodeDescriptor : PropertyRule
{
	public OpcodeDescriptor(){}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringTable.GetString(1522936335);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.PauseBefore;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsInherited()
	{
		return false;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.Zero;
	}

	public override ValueCodeBase Resolve(INodeTree a, StyleResolver b)
	{
		switch (a.GetDepth())
		{
		case 31:
			return new NumericValue(a.GetWeight(), 14);
		case 32:
			return new NumericValue(a.GetWeight(), 15);
		case 23:
			return new NumericValue(a.GetWeight(), 2);
		default:
			throw ErrorFactory.UnexpectedValue(a.GetDepth());
		}
	}
}
