/// <summary>
/// Constant-valued property reader for BorderImageRepeat. A static table maps four keywords to
/// primitives, the default is a one-item list holding Primitive1, and an expression becomes a list
/// with one item for each accessor in the chain.
/// </summary>
internal sealed class ItemRegistry2 : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512702);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.BorderImageRepeat;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	static ItemRegistry2()
	{
		// The static constructor builds the table once, before the type is first used, and every
		// instance shares it.
		lookupTable = new Registry2<CodedValue>();
		lookupTable.Add(ResourceStrings2.GetString(-923524653), StyleCatalog.Primitives2.Primitive1);
		lookupTable.Add(ResourceStrings2.GetString(-923437499), StyleCatalog.Primitives2.Primitive2);
		lookupTable.Add(ResourceStrings2.GetString(-923367600), StyleCatalog.Primitives2.Primitive3);
		lookupTable.Add(ResourceStrings2.GetString(-923455288), StyleCatalog.Primitives2.Primitive4);
	}

	public override CodedValue CreateDefault()
	{
		return new NodeList(new CodedValue[1] { StyleCatalog.Primitives2.Primitive1 });
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		NodeList list = new NodeList();
		// A null accessor gives an empty list; otherwise each link is converted by the base
		// reader, in chain order.
		for (; accessor != null; accessor = accessor.GetNext())
		{
			list.Add(base.CreateExpression(accessor, resolver));
		}
		return list;
	}
}
