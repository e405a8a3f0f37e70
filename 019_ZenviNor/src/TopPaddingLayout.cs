/*
 * Parses the top-padding style property. The keyword comes from the resource table, the value is
 * not constant, and the default is a catalog primitive. CreateExpression keeps the base parse and
 * adds one rule on top.
 */
using System.Runtime.CompilerServices;

internal sealed class TopPaddingLayout : FallbackTokenParser
{
    [SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513570);
    }

    [SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.PaddingTop;
    }

    [SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjrr;
    }

    public override CodedValue CreateExpression(
        IValueAccessor accessor, StyleResolver resolver)
    {
        var toret = base.CreateExpression(accessor, resolver);

        if (toret is UnsupportedRecordBase record)
        {
            // Only UnitDimension and LengthValue results are checked. A negative value throws the
            // error built from the record's name, while zero and every other result pass through
            // unchanged.
            if (record is UnitDimension || record is LengthValue)
            {
                if (record.__n8139752b8cdeda437e5428d6(record.GetCode2()) < 0f)
                {
                    throw CharTables.CreateValueError(record.BuildName());
                }
            }
        }

        return toret;
    }
}
