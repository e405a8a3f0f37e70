/// <summary>
/// Describes a keyword attribute whose six resource-string keywords map to StyleCatalog.Primitives2
/// values from None to ExtraStrong. The table is built once in the static constructor and shared by
/// every instance through GetObjectFactory. The default is None, the attribute kind is RestBefore,
/// and the element is not self-closing.
/// </summary>
internal sealed class SsmlBreakElement : DictionaryObjectReaderBase {
    private static Registry2<CodedValue> values;

    static SsmlBreakElement() {
        values = new();
        values.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.None);
        values.Add(ResourceStrings2.GetString(-923520464), StyleCatalog.Primitives2.ExtraWeak);
        values.Add(ResourceStrings2.GetString(-923520509), StyleCatalog.Primitives2.Weak);
        // The Medium keyword uses the same resource id as the Medium entry in SsmlProsodyElement.
        values.Add(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.Medium);
        values.Add(ResourceStrings2.GetString(-923520504), StyleCatalog.Primitives2.Strong);
        values.Add(ResourceStrings2.GetString(-923520485), StyleCatalog.Primitives2.ExtraStrong);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetElementName() {
        return ResourceStrings2.GetString(-923511432);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetAttributeKind() {
        return CssProperty.RestBefore;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSelfClosing() {
        return false;
    }

    public override CodedValue GetDefaultAttribute() {
        return StyleCatalog.Primitives2.None;
    }

    public override Registry2<CodedValue> GetObjectFactory() {
        return values;
    }
}
