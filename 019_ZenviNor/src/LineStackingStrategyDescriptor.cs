/*
 * Describes the line stacking strategy style property. One shared table, built once by the static
 * constructor, maps four keywords to strategy values. FirstStrategy is the default, and the value
 * is reported as not constant.
 */
using System.Runtime.CompilerServices;    

internal sealed class LineStackingStrategyDescriptor : NamedValueReader2
{
    /// <summary>
    /// Shared by every instance; GetLookupTable returns this same object, so changes made through
    /// it are seen everywhere.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;

    static LineStackingStrategyDescriptor()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Register(ResourceStrings2.GetString(-923517533), StyleCatalog.Primitives2.FirstStrategy);
        lookupTable.Register(ResourceStrings2.GetString(-923517510), StyleCatalog.Primitives2.SecondStrategy);
        lookupTable.Register(ResourceStrings2.GetString(-923517550), StyleCatalog.Primitives2.ThirdStrategy);
        lookupTable.Register(ResourceStrings2.GetString(-923517599), StyleCatalog.Primitives2.FourthStrategy);
    }

    [SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511702);
    }

    [SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.LineStackingStrategy;
    }

    [SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.FirstStrategy;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
