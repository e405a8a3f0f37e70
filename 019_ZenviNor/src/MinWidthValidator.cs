/// <summary>
/// Handles the MinWidth property: it takes its keyword from a resource string and defaults to the
/// shared Primitives2.fjrr value. It parses through the base FallbackTokenParser and rejects a
/// UnitDimension or LengthValue result that is negative.
/// </summary>
internal sealed class MinWidthValidator : FallbackTokenParser
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513453);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.MinWidth;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjrr;
    }

    public override CodedValue CreateExpression(IValueAccessor value, StyleResolver resolver)
    {
        CodedValue result = base.CreateExpression(value, resolver);
        UnsupportedRecordBase record = result as UnsupportedRecordBase;
        // Zero passes the check; only a value below zero throws, with an error built from the
        // record's BuildName.
        if (record != null && (record is UnitDimension || record is LengthValue) && record.__n8139752b8cdeda437e5428d6(record.GetCode2()) < 0f)
        {
            throw CharTables.CreateValueError(record.BuildName());
        }

        return result;
    }
}
