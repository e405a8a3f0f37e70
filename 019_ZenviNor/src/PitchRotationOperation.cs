/// <summary>
/// A constant style property of type Pitch whose keyword and five accepted names come from the
/// resource table. The static table maps each name to one of five codes. The default is
/// DefaultCode, which is also reachable by name.
/// </summary>
internal sealed class PitchRotationOperation : ReferenceResolver3
{
    private static Registry2<CodedValue> _effectFormats;

    static PitchRotationOperation()
    {
        // The table is built once per type and the same instance is returned to every caller of
        // GetLookupTable.
        _effectFormats = new Registry2<CodedValue>();
        _effectFormats.Add(ResourceStrings2.GetString(-923520574), StyleCatalog.Primitives2.FirstCode);
        _effectFormats.Add(ResourceStrings2.GetString(-923520554), StyleCatalog.Primitives2.SecondCode);
        _effectFormats.Add(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.DefaultCode);
        _effectFormats.Add(ResourceStrings2.GetString(-923520548), StyleCatalog.Primitives2.FourthCode);
        _effectFormats.Add(ResourceStrings2.GetString(-923520607), StyleCatalog.Primitives2.FifthCode);
    }

    public override string Keyword() => ResourceStrings2.GetString(-923513256);

    public override CssProperty GetValueType() => CssProperty.Pitch;

    public override bool IsConstant() => true;

    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.DefaultCode;

    public override Registry2<CodedValue> GetLookupTable() => _effectFormats;
}
