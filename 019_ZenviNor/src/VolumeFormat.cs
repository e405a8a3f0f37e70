/// <summary>
/// Parses the volume style property from six keywords, which are registered once in a static
/// registry that every CreateLookup call returns. The property is constant and defaults to fjtu.
/// ResolveExpression first lets the base class resolve the expression. If the result is a
/// UnitDimension or LengthValue, it reads a number through a call with argument 1, and any value
/// outside 0 to 100 inclusive falls back to the fjtu default. For example, 150 becomes fjtu, while
/// 40 and 100 keep the resolved value. Other result types pass through unchanged.
/// </summary>
internal sealed class VolumeFormat : SymbolReferenceReader {
    private static Registry2<CodedValue> lookup;
    static VolumeFormat() {
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923519209), StyleCatalog.Primitives2.fjzh);
        lookup.droj(ResourceStrings2.GetString(-923519206), StyleCatalog.Primitives2.fjvb);
        lookup.droj(ResourceStrings2.GetString(-923514643), StyleCatalog.Primitives2.fjvc);
        lookup.droj(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.fjtu);
        lookup.droj(ResourceStrings2.GetString(-923514638), StyleCatalog.Primitives2.fjvd);
        lookup.droj(ResourceStrings2.GetString(-923514681), StyleCatalog.Primitives2.fjve);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() {
        return ResourceStrings2.GetString(-923516764);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() {
        return CssProperty.Volume;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() {
        return true;
    }
    public override CodedValue CreateDefault() {
        return StyleCatalog.Primitives2.fjtu;
    }
    public override Registry2<CodedValue> CreateLookup() {
        return lookup;
    }
    public override CodedValue ResolveExpression(IResourceStore a, StyleResolver b, string c, ObjectFlagTable g, CodedValue i, int j) {
        var k = base.ResolveExpression(a, b, c, g, i, j);
        UnsupportedRecordBase m = null;
        if (((object)k as UnitDimension) != null)
            m = (object)k as UnitDimension;

        if (((object)k as LengthValue) != null)
            m = (object)k as LengthValue;

        if (m != null) {
            var n = m.__n8139752b8cdeda437e5428d6(1);
            if (n < 0f || n > 100f)
                return StyleCatalog.Primitives2.fjtu;
        }

        return k;
    }
}
