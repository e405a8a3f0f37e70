/*
 * Describes the CounterIncrement style property. Its static lookup table holds a single keyword
 * mapped to the default value. CreateExpression builds the parsed value.
 */
using System.Runtime.CompilerServices;

internal sealed class CounterFieldDescriptor : SymbolReferenceReader
{
	private static Registry2<CodedValue> lookupTable;

	static CounterFieldDescriptor()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
	}

	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923513892);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.CounterIncrement;
	}

	[SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjst;
	}

	public override Registry2<CodedValue> CreateLookup()
	{
		return lookupTable;
	}

	/// <summary>
	/// Walks the accessor chain. Code 12 returns fjrq at once and drops any nodes already
	/// collected. Code 13 adds a UnitDimension of the int value and 1. Code 35 returns the default
	/// when the description is in the table, and otherwise adds an identifier. Any other code
	/// throws. A null accessor gives an empty NodeList.
	/// </summary>
	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		NodeList nodes = new NodeList();
		for (; accessor != null; accessor = accessor.__n645b89b8844a44c3ceaa77aa())
		{
			switch (accessor.GetShortValue())
			{
			case 12:
				return StyleCatalog.Primitives2.fjrq;
			case 13:
				nodes.Add(new UnitDimension(accessor.GetIntValue(), 1));
				break;
			case 35:
				if (CreateLookup().drok(accessor.GetDescription()) != null)
				{
					return StyleCatalog.Primitives2.fjst;
				}
				nodes.Add(TextIdentifier.FromTextWithCode(accessor.GetDescription()));
				break;
			default:
				throw CharTables.CreateShortError(accessor.GetShortValue());
			}
		}
		return nodes;
	}
}
