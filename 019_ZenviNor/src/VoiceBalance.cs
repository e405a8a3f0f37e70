/// <summary>
/// A constant style property whose keyword maps to one of five coded values through a registry
/// built once, with Center as the default.
/// </summary>
internal sealed class VoiceBalance : SymbolReferenceReader {
    private static Registry2<CodedValue> dictionary;
    static VoiceBalance() {
        dictionary = new Registry2<CodedValue>();
        dictionary.Add(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.Left);
        dictionary.Add(ResourceStrings2.GetString(-923304159), StyleCatalog.Primitives2.Center);
        dictionary.Add(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.Right);
        dictionary.Add(ResourceStrings2.GetString(-923524126), StyleCatalog.Primitives2.Leftwards);
        dictionary.Add(ResourceStrings2.GetString(-923524110), StyleCatalog.Primitives2.Rightwards);
    }
    public override string Keyword() {
        return ResourceStrings2.GetString(-923511005);
    }
    public override CssProperty GetValueType() {
        return CssProperty.VoiceBalance;
    }
    public override bool IsConstant() {
        return true;
    }
    public override CodedValue CreateDefault() {
        return StyleCatalog.Primitives2.Center;
    }
    /// <summary>
    /// Returns the same shared registry on every call, so a change made by one caller is seen by
    /// all.
    /// </summary>
    public override Registry2<CodedValue> CreateLookup() {
        return dictionary;
    }
}
