/// <summary>
/// Defines a width-typed style property whose default is StyleCatalog.Primitives2.DefaultLength,
/// with a keyword lookup that maps one resource string to that same default. CreateExpression
/// builds a value through the base reader and then rejects any unit dimension or length value that
/// converts to a negative number.
/// </summary>
internal sealed class LengthProperty : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static LengthProperty()
    {
        // A single static table is filled once and returned to every instance by CreateLookup.
        lookup = new Registry2<CodedValue>();
        lookup.Add(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.DefaultLength);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923301025);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Width;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.DefaultLength;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        CodedValue result = base.CreateExpression(accessor, resolver);
        UnsupportedRecordBase record = (object)result as UnsupportedRecordBase;
        if (record != null && ((object)record is UnitDimension || (object)record is LengthValue))
        {
            // Zero passes this check. Only values below zero, such as -1, raise the value error.
            if (record.ToNumber(record.GetCode2()) < 0f)
            {
                throw CharTables.CreateValueError(record.BuildName());
            }
        }

        return result;
    }
}
