/// <summary>
/// Reads the font-style property from a fixed table of three keywords, built once in the static
/// constructor and handed to the base reader through GetLookup. CreateExpression runs the base
/// parse, then returns the default Normal value whenever that parse yields the shared Initial
/// value.
/// </summary>
internal sealed class FontStyleProperty : NamedValueReader
{
    private static Registry<ValueBase> stringValues;

    static FontStyleProperty()
    {
        stringValues = new Registry<ValueBase>();
        stringValues.Set(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.Normal);
        stringValues.Set(StringDecoder.DecodeString(312697195), ValueCatalog.StandardProperties.Italic);
        stringValues.Set(StringDecoder.DecodeString(312697212), ValueCatalog.StandardProperties.Oblique);
    }

    public override string GetCategoryName()
    {
        return StringDecoder.DecodeString(312702322);
    }

    public override CssProperty GetCategory()
    {
        return CssProperty.FontStyle;
    }

    public override bool IsSupported()
    {
        return true;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.Normal;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return stringValues;
    }

    public override ValueBase CreateExpression(Context2 value, ParseContext property)
    {
        ValueBase result = base.CreateExpression(value, property);
        // The check compares references, so only the shared Initial instance is replaced and
        // initial resolves to Normal.
        if (ReferenceEquals(result, ValueCatalog.StandardProperties.Initial)) return GetDefaultValue();
        return result;
    }
}
