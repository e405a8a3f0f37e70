/// <summary>
/// Describes the table-layout property. Its keyword table, built once in the static constructor,
/// maps "auto" and "fixed" to catalog values. CreateRoot returns the value registered for "auto",
/// IsEmptyAllowed reports false, and GetLookup returns the same shared table on every call.
/// </summary>
internal sealed class TableLayoutProperty : NamedValueReader
{
    private static Registry<ValueBase> values;

    static TableLayoutProperty()
    {
        values = new Registry<ValueBase>();
        values.ceqf("auto", ValueCatalog.StandardProperties.bvjg);
        values.ceqf("fixed", ValueCatalog.StandardProperties.bvjf);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return "table-layout";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.TableLayout;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvjg;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return values;
    }
}
