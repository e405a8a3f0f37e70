/// <summary>
/// Resolves the line-height style property. It is a constant property whose default is Normal. A
/// lookup table, built once and shared, maps a single keyword to Normal. ResolveExpression uses the
/// base result, but replaces a value whose code is 2 with Normal when the flags are locked at that
/// index. CreateExpression maps the Initial value, compared by reference, to the default. It throws
/// a value error for a unit dimension or length whose numeric value is negative. All other values
/// pass through unchanged.
/// </summary>
internal sealed class LineHeightProperty : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static LineHeightProperty()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.Normal);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513707);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.LineHeight;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Normal;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }

    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string text, ObjectFlagTable flags, CodedValue inherited, int index)
    {
        CodedValue value = base.ResolveExpression(store, resolver, text, flags, inherited, index);
        if (flags.IsLocked(index))
        {
            if (((KeyedPropertyBase)(object)value).GetCode2() == 2)
            {
                return StyleCatalog.Primitives2.Normal;
            }
        }
        return value;
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        CodedValue value = base.CreateExpression(accessor, resolver);
        if ((object)value == (object)StyleCatalog.Primitives2.Initial)
        {
            return CreateDefault();
        }
        UnsupportedRecordBase record = value as UnsupportedRecordBase;
        if (record != null)
        {
            if (record is UnitDimension || record is LengthValue)
            {
                if (record.GetNumericValue(record.GetCode2()) < 0f)
                {
                    throw CharTables.CreateValueError(record.BuildName());
                }
            }
        }
        return value;
    }
}
