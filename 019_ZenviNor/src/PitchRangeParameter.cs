/// <summary>
/// FallbackTokenParser for CssProperty.PitchRange, marked constant, whose default is
/// Primitives2.fjrv. A created value other than fjrq must report GetCode2 equal to 1, otherwise
/// FromIdentifier's exception is thrown. A resolved record whose float read with argument 1 lies
/// outside 0 to 100 is replaced by fjrv.
/// </summary>
internal sealed class PitchRangeParameter : FallbackTokenParser
{
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923513300);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.PitchRange;
	}

	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjrv;
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		CodedValue value = base.CreateExpression(accessor, resolver);
		// Compared by reference, so the fjrq instance passes through without the code check.
		if ((object)value == (object)StyleCatalog.Primitives2.fjrq)
		{
			return value;
		}
		KeyedPropertyBase property = (KeyedPropertyBase)(object)value;
		if (property.GetCode2() != 1)
		{
			throw FromIdentifier(property.ToString());
		}
		return value;
	}

	public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string text, ObjectFlagTable flags, CodedValue value, int index)
	{
		// A null value is left to the base resolver.
		if (value == null)
		{
			return base.ResolveExpression(store, resolver, text, flags, value, index);
		}
		UnsupportedRecordBase record = (UnsupportedRecordBase)(object)value;
		float num = record.__n8139752b8cdeda437e5428d6(1);
		// Bounds are inclusive: 0 and 100 keep the record, while -0.5 or 100.5 give fjrv.
		if (num < 0f || num > 100f)
		{
			return StyleCatalog.Primitives2.fjrv;
		}
		return record;
	}
}
