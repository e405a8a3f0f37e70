/// <summary>
/// Maps thirteen keyword strings to coded values for the break-after property. The table is built
/// once in the static constructor and every instance shares it. GetLookupTable returns that same
/// registry object, so a change made through it affects every instance. CreateDefault yields the
/// value that is also registered under the first keyword, so an unset property and that keyword
/// resolve alike.
/// </summary>
internal sealed class KeywordMap : NamedValueReader2
{
    private static Registry2<CodedValue> _values;

    static KeywordMap()
    {
        _values = new Registry2<CodedValue>();
        _values.Add(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.Value01);
        _values.Add(ResourceStrings2.GetString(-923523868), StyleCatalog.Primitives2.Value02);
        _values.Add(ResourceStrings2.GetString(-923524335), StyleCatalog.Primitives2.Value03);
        _values.Add(ResourceStrings2.GetString(-923523864), StyleCatalog.Primitives2.Value04);
        _values.Add(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.Value05);
        _values.Add(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.Value06);
        _values.Add(ResourceStrings2.GetString(-923516464), StyleCatalog.Primitives2.Value07);
        _values.Add(ResourceStrings2.GetString(-923516508), StyleCatalog.Primitives2.Value08);
        _values.Add(ResourceStrings2.GetString(-923523843), StyleCatalog.Primitives2.Value09);
        _values.Add(ResourceStrings2.GetString(-923516504), StyleCatalog.Primitives2.Value10);
        _values.Add(ResourceStrings2.GetString(-923523904), StyleCatalog.Primitives2.Value11);
        _values.Add(ResourceStrings2.GetString(-923523873), StyleCatalog.Primitives2.Value12);
        _values.Add(ResourceStrings2.GetString(-923516485), StyleCatalog.Primitives2.Value13);
    }

    public override string Keyword() => ResourceStrings2.GetString(-923512809);

    public override CssProperty GetValueType() => CssProperty.BreakAfter;

    public override bool IsConstant() => false;

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Value01;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return _values;
    }
}
