/// <summary>
/// Describes a constant background-size CSS property. A static lookup maps three resource strings
/// to the Contain, Cover and Auto primitives, the default is a list holding Auto, and parsing
/// collects values into a list unless Contain or Cover turns up.
/// </summary>
internal sealed class PropertyAttributeMap : SymbolReferenceReader {
    /// <summary>
    /// Built once in the static constructor and shared by every instance; CreateLookup hands out
    /// this same registry rather than a copy.
    /// </summary>
    private static Registry2<CodedValue> lookup;
    static PropertyAttributeMap() {
        lookup = new Registry2<CodedValue>();
        lookup.Register(ResourceStrings2.GetString(-923520878), StyleCatalog.Primitives2.Contain);
        lookup.Register(ResourceStrings2.GetString(-923520896), StyleCatalog.Primitives2.Cover);
        lookup.Register(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.Auto);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() {
        return ResourceStrings2.GetString(-923508889);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() {
        return CssProperty.BackgroundSize;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() {
        return true;
    }
    /// <summary>
    /// Builds a fresh one-element list on each call, so callers can't change a shared default.
    /// </summary>
    public override CodedValue CreateDefault() {
        return new NodeList(new CodedValue[]{StyleCatalog.Primitives2.Auto});
    }
    public override Registry2<CodedValue> CreateLookup() {
        return lookup;
    }
    public override CodedValue CreateExpression(IValueAccessor a, StyleResolver b) {
        NodeList c = new NodeList();
        // Walks the accessor chain through GetNext until it reaches null. A null first accessor
        // therefore returns an empty list.
        for (; a != null; a = a.GetNext()) {
            CodedValue g = base.CreateExpression(a, b);
            // This is a reference comparison with the shared primitives. If Contain or Cover
            // appears, it is returned alone and any values gathered before it are dropped. For
            // example, Auto followed by Cover yields just Cover.
            if ((object)StyleCatalog.Primitives2.Contain == (object)g || (object)StyleCatalog.Primitives2.Cover == (object)g) {
                return g;
            }
            c.Add(g);
        }
        return c;
    }
}
