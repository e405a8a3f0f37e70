/// <summary>
/// Describes the Stress style property: a non-constant keyword taken from resource strings, with a
/// fixed default. CreateExpression uses the base parser and adds one check on its result.
/// </summary>
internal sealed class StressResultValidator : PropertyRecordFactory
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512944);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.Stress;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjrv;
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		CodedValue value = base.CreateExpression(accessor, resolver);
		// A result with code 1 must be an UnsupportedRecordBase, or the cast throws. It passes
		// only when GetCode2 is 1; otherwise the error is built from BuildName.
		if (value.GetCode() == 1)
		{
			UnsupportedRecordBase record = (UnsupportedRecordBase)value;
			if (record.GetCode2() != 1)
			{
				throw CharTables.CreateValueError(record.BuildName());
			}
		}
		return value;
	}
}
