/// <summary>
/// Parser for one padding longhand that is not constant and defaults to a shared primitive value.
/// CreateExpression lets the base class parse first. It then throws a value error when the result
/// is a UnitDimension or LengthValue whose measured value is below zero, so only negative lengths
/// are rejected.
/// </summary>
internal sealed class PaddingBottomProperty : FallbackTokenParser
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513096);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.PaddingBottom;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjrr;
    }

    public override CodedValue CreateExpression(IValueAccessor rec, StyleResolver cad)
    {
        CodedValue result = base.CreateExpression(rec, cad);
        UnsupportedRecordBase record = result as UnsupportedRecordBase;
        if (record != null && (record is UnitDimension || record is LengthValue) && record.__n8139752b8cdeda437e5428d6(record.eqtr()) < 0f)
            throw CharTables.CreateValueError(record.BuildName());
        return result;
    }
}
