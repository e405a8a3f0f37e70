/// <summary>
/// Describes the z-index style property.
/// </summary>
internal sealed class ZIndexSortPolicy : SymbolReferenceReader
{
    /// <summary>
    /// Built once in the static constructor with a single entry mapping a fixed string to the same
    /// value CreateDefault returns. CreateLookup hands out this one shared instance.
    /// </summary>
    private static Registry2<CodedValue> lookup;

    static ZIndexSortPolicy()
    {
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923516827);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.ZIndex;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjss;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }

    /// <summary>
    /// The base result is returned unchanged unless its code is 1 and its second code is not 23. In
    /// that case, an UnsupportedRecordBase whose second code is not 1 throws the error built from
    /// its name.
    /// </summary>
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        CodedValue value = base.CreateExpression(accessor, resolver);
        if (value.GetCode() == 1)
        {
            // A code-1 value that is not a KeyedPropertyBase makes this cast throw
            // InvalidCastException.
            if (((KeyedPropertyBase)value).GetCode2() != 23)
            {
                UnsupportedRecordBase unsupported = value as UnsupportedRecordBase;
                if (unsupported != null && unsupported.GetCode2() != 1)
                {
                    throw CharTables.CreateValueError(unsupported.BuildName());
                }
            }
        }

        return value;
    }
}
