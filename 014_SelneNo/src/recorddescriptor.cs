/// <summary>
/// Resolver for CssProperty2.Widows, reported as supported with default atze. ResolveType chooses
/// by node depth: 12 gives atzb, and 13 gives a NumericValue built from the node index and 1. Any
/// other depth throws the error built by ErrorFactory.azbe.
/// </summary>
internal sealed class RecordDescriptor : AbstractTypeResolver
{
	public RecordDescriptor()
	{
	}

	public override string GetName()
	{
		return StringTable.GetString(1522934862);
	}

	public override CssProperty2 GetStyle()
	{
		return CssProperty2.Widows;
	}

	public override bool IsSupported()
	{
		return true;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.atze;
	}

	public override ValueCodeBase ResolveType(INodeTree node, StyleResolver resolver)
	{
		switch (node.GetDepth())
		{
		case 12:
			return CssValues.CssValueSet.atzb;
		case 13:
			return new NumericValue(node.GetIndex(), 1);
		default:
			throw ErrorFactory.azbe(node.GetDepth());
		}
	}
}
