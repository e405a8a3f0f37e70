/// <summary>
/// Handles the MinHeight style property, with a resource-table keyword and a catalog default.
/// Parsing defers to the base parser, then throws a value error built from the record's name when a
/// UnitDimension or LengthValue result evaluates its code to a negative number.
/// </summary>
internal sealed class MinimumHeightValidator : FallbackTokenParser
{
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923513468);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.MinHeight;
	}

	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjrr;
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		CodedValue value = base.CreateExpression(accessor, resolver);
		if (value is UnsupportedRecordBase unsupported)
		{
			if (unsupported is UnitDimension || unsupported is LengthValue)
			{
				if (unsupported.__n8139752b8cdeda437e5428d6(unsupported.GetCode2()) < 0f)
				{
					throw CharTables.CreateValueError(unsupported.BuildName());
				}
			}
		}

		return value;
	}
}
