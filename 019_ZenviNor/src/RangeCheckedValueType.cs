/*
 * Describes a property value type reported as CssProperty.MaxHeight, whose default and single
 * lookup entry share one StyleCatalog value. CreateExpression keeps whatever the base produces but
 * rejects negative unit-dimension and length values.
 */
using System.Text;

internal sealed class RangeCheckedValueType : SymbolReferenceReader
{
    // Instance constructors
    static RangeCheckedValueType()
    {
        // The lookup holds one keyword, registered once for the type and mapped to the same value
        // CreateDefault returns.
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
    }

    // Static & Const
    private static Registry2<CodedValue> lookup;

    // Properties
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923517550);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.MaxHeight;
    }
    [System.Runtime.CompilerServices.SpecialName]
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
        return lookup;
    }
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        UnsupportedRecordBase record;
        CodedValue result = base.CreateExpression(accessor, resolver);

        record = result as UnsupportedRecordBase;
        if (record != null)
        {
            if (record is UnitDimension || record is LengthValue)
            {
                // Only UnitDimension and LengthValue results are checked. A value below zero
                // raises the error built from the record's name, while zero and all other result
                // types pass through.
                if (record.__n8139752b8cdeda437e5428d6(record.GetCode2()) < 0f) {
                    throw CharTables.CreateValueError(record.BuildName());
                }
            }
        }

        return result;
    }
}
