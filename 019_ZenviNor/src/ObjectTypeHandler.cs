/*
 * Describes a constant style property whose keyword and accepted names come from resource strings.
 * Five names map to catalog values, and the first catalog value is the default.
 */
using System.Runtime.CompilerServices;

#pragma warning disable 1591

internal sealed class ObjectTypeHandler : ObjectReader2
{
    private static Registry2<CodedValue> lookupTable;

    /// <summary>
    /// The table is filled once, when the type is first used, and is shared by all instances.
    /// </summary>
    static ObjectTypeHandler()
    {
        lookupTable = new Registry2<CodedValue>();

        lookupTable.Add(ResourceStrings2.GetString(-923520239), StyleCatalog.Primitives2.Value1);
        lookupTable.Add(ResourceStrings2.GetString(-923337632), StyleCatalog.Primitives2.Value2);
        lookupTable.Add(ResourceStrings2.GetString(-923356508), StyleCatalog.Primitives2.Value3);
        lookupTable.Add(ResourceStrings2.GetString(-923519773), StyleCatalog.Primitives2.Value4);
        lookupTable.Add(ResourceStrings2.GetString(-923519767), StyleCatalog.Primitives2.Value5);
    }

    [SpecialName]
    public override string Keyword()
    {
       return ResourceStrings2.GetString(-923511052);
    }

    [SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.TargetName;
    }

    [SpecialName]
    public override bool IsConstant()
    {
       return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Value1;
    }

    /// <summary>
    /// Callers receive the shared table itself, so any change to it affects every handler.
    /// </summary>
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
