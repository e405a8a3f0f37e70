/// <summary>
/// Resolves a width-style property keyed to CssProperty.BorderLeftWidth by first checking the
/// element's computed BorderLeftStyle. A static lookup maps three resource-string keywords to
/// shared catalog values and is built once, then handed out by CreateLookup. ResolveExpression
/// compares by reference only, so only the shared catalog instances match. If the computed style is
/// fjst or fjwn, it returns fjrr; if line is fjui, it returns fjtu, which is also CreateDefault's
/// value; anything else goes to the base reader.
/// </summary>
internal sealed class BorderStyleResolver : SymbolReferenceReader
{
    /// <summary>
    /// Filled once by the static constructor and returned as the same instance on every
    /// CreateLookup call.
    /// </summary>
    private static Registry2<CodedValue> lookup;

    static BorderStyleResolver()
    {
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923524271), StyleCatalog.Primitives2.fjtt);
        lookup.droj(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.fjtu);
        lookup.droj(ResourceStrings2.GetString(-923524275), StyleCatalog.Primitives2.fjtv);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() { return ResourceStrings2.GetString(-923514342); }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() { return CssProperty.BorderLeftWidth; }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() { return false; }

    public override CodedValue CreateDefault() { return StyleCatalog.Primitives2.fjtu; }

    public override Registry2<CodedValue> CreateLookup() { return lookup; }

    public override CodedValue ResolveExpression(IResourceStore np, StyleResolver ss, string v, ObjectFlagTable r, CodedValue line, int contextPropertyIndex)
    {
        // The style is read for the same element v, so the width depends on the left border style
        // being computed first.
        CodedValue computed = ss.GetComputedValue(np, v, ss.GetPropertyIndex(CssProperty.BorderLeftStyle));
        if (ReferenceEquals(StyleCatalog.Primitives2.fjst, computed) || ReferenceEquals(StyleCatalog.Primitives2.fjwn, computed)) { return StyleCatalog.Primitives2.fjrr; }
        if (ReferenceEquals(StyleCatalog.Primitives2.fjui, line)) { return StyleCatalog.Primitives2.fjtu; }
        return base.ResolveExpression(np, ss, v, r, line, contextPropertyIndex);
    }
}
