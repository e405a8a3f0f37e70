/*
 * Parses a constant BorderSpacing value into a NodeList of exactly two items, duplicating a single
 * parsed value and rejecting a third; the default is a one-item list.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ExpressionFactory : FallbackTokenParser
{
	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923514470);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.BorderSpacing;
	}

	[SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		NodeList obj = new NodeList();
		obj.Add(StyleCatalog.Primitives2.fjrr);
		return obj;
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		UnsupportedRecordBase record = null;
		List<CodedValue> list = new List<CodedValue>();
		// Each pass parses one value through the base parser and then advances the accessor,
		// stopping once it returns null; a negative dimension or length throws before it is
		// stored.
		do
		{
			CodedValue value = base.CreateExpression(accessor, resolver);
			record = value as UnsupportedRecordBase;
			if (record != null && (record is UnitDimension || record is LengthValue) && record.__n8139752b8cdeda437e5428d6(record.GetCode2()) < 0f)
			{
				throw CharTables.CreateValueError(record.BuildName());
			}
			list.Add(value);
			accessor = accessor.__n645b89b8844a44c3ceaa77aa();
		}
		while (accessor != null);
		// A single value fills both positions, so one length L becomes the pair [L, L].
		if (list.Count == 1)
		{
			list.Add(list[0]);
		}
		// The error is built from the text of the first surplus value.
		if (list.Count > 2)
		{
			throw FromIdentifier(list[2].ToString());
		}
		return new NodeList(list);
	}
}
