/*
 * Describes the overflow-x style property: its keyword, its value type, and a static lookup table
 * built once that maps four keyword strings to the catalog's Visible, Hidden, Scroll and Auto
 * primitives. These are the shared instances, so code such as CssLength.FromAny can recognize them
 * by reference. The default value is Visible, and IsConstant reports false.
 */
using System.Text;


internal sealed class OverflowXProperty : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static OverflowXProperty()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Register(ResourceStrings2.GetString(-923524159), StyleCatalog.Primitives2.Visible);
        lookupTable.Register(ResourceStrings2.GetString(-923305368), StyleCatalog.Primitives2.Hidden);
        lookupTable.Register(ResourceStrings2.GetString(-923524492), StyleCatalog.Primitives2.Scroll);
        lookupTable.Register(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.Auto);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511391);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.OverflowX;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Visible;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
