/// <summary>
/// Describes the CueAfter style property to the value reader: a keyword from a resource string, the
/// CueAfter value type, a non-constant flag, a default of None and one shared lookup table.
/// </summary>
internal sealed class CueAfterRule : TypedValueReader
{
    private static Registry2<CodedValue> lookupTable;

    static CueAfterRule()
    {
        // Built once by the static constructor and shared by all instances. It holds a single
        // keyword entry mapped to the None primitive, which is the same value CreateDefault
        // returns.
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Register(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.None);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513962);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.CueAfter;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.None;
    }
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
