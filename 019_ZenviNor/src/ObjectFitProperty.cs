/// <summary>
/// The object-fit style property.
/// </summary>
internal sealed class ObjectFitProperty : NamedValueReader2
{
    /// <summary>
    /// Maps keyword strings to coded values. It is shared by all instances and filled once by the
    /// static constructor.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;

    /// <summary>
    /// Registers five keywords, each tied to one StyleCatalog.Primitives2 value; GetLookupTable
    /// returns this table.
    /// </summary>
    static ObjectFitProperty()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923435927), StyleCatalog.Primitives2.Fill);
        lookupTable.Add(ResourceStrings2.GetString(-923520896), StyleCatalog.Primitives2.Contain);
        lookupTable.Add(ResourceStrings2.GetString(-923520878), StyleCatalog.Primitives2.Cover);
        lookupTable.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.None);
        lookupTable.Add(ResourceStrings2.GetString(-923520922), StyleCatalog.Primitives2.ScaleDown);
    }

    public override string Keyword()
    {
        // The property name comes from the resource string table like the keywords do.
        return ResourceStrings2.GetString(-923511306);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.ObjectFit;
    }

    /// <summary>
    /// False marks the value as not constant.
    /// </summary>
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        // Fill is the default, the same value as the first registered entry.
        return StyleCatalog.Primitives2.Fill;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
