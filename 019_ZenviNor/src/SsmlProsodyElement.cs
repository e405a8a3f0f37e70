/// <summary>
/// Maps seven resource-string keywords to rate values from ExtraSlow to ExtraFast, plus Normal and
/// Inherit, in a static table built once and returned by CreateLookup. The default is Medium, not
/// Normal. CreateExpression accepts what the base reader produces but rejects length values with
/// the wrong code.
/// </summary>
internal sealed class SsmlProsodyElement : SymbolReferenceReader {
    private static Registry2<CodedValue> values;

    static SsmlProsodyElement() {
        values = new();
        values.Add(ResourceStrings2.GetString(-923520219), StyleCatalog.Primitives2.ExtraSlow);
        values.Add(ResourceStrings2.GetString(-923517125), StyleCatalog.Primitives2.Slow);
        values.Add(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.Medium);
        values.Add(ResourceStrings2.GetString(-923517184), StyleCatalog.Primitives2.Fast);
        values.Add(ResourceStrings2.GetString(-923520216), StyleCatalog.Primitives2.ExtraFast);
        values.Add(ResourceStrings2.GetString(-923520197), StyleCatalog.Primitives2.Normal);
        values.Add(ResourceStrings2.GetString(-923520242), StyleCatalog.Primitives2.Inherit);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() {
        return ResourceStrings2.GetString(-923512958);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() {
        return CssProperty.SpeechRate;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() {
        return false;
    }

    public override CodedValue CreateDefault() {
        return StyleCatalog.Primitives2.Medium;
    }

    public override Registry2<CodedValue> CreateLookup() {
        return values;
    }

    /// <summary>
    /// Values from the base reader pass through unchanged unless they are a LengthValue whose
    /// GetCode2 is not 1; those throw the error CharTables builds from the accessor's short value.
    /// </summary>
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver) {
        CodedValue value = base.CreateExpression(accessor, resolver);
        if (value is LengthValue length && length.GetCode2() != 1) {
            throw CharTables.CreateShortError(accessor.GetShortValue());
        }

        return value;
    }
}
