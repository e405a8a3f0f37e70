/// <summary>
/// Parser for the padding-left property: it is not constant, defaults to a shared primitive and
/// rejects negative unit or length values after base parsing.
/// </summary>
internal sealed class PaddingLeftParser : FallbackTokenParser
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513133);
    }
    public override CssProperty GetValueType()
    {
        return CssProperty.PaddingLeft;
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
        CodedValue result = base.CreateExpression(accessor, resolver);
        UnsupportedRecordBase record = result as UnsupportedRecordBase;
        if (record != null)
        {
            // Only UnitDimension and LengthValue results are checked; anything else passes through
            // unchanged. When the value computed from the record's code is negative, for example
            // -2, the error from CharTables.CreateValueError is thrown, while 0 is accepted.
            if (record is UnitDimension || record is LengthValue)
            {
                if (record.__n8139752b8cdeda437e5428d6(record.GetCode2()) < 0f)
                {
                    throw CharTables.CreateValueError(record.BuildName());
                }
            }
        }
        return result;
    }
}
