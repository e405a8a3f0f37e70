/*
 * Describes one named style value for the reader base class. It has a keyword taken from the
 * resource table, the DominantBaseline property it targets and a non-constant flag. A static table
 * maps twelve keyword strings to coded values, and the default is the value of the first entry.
 */
using System.Text;

internal sealed class CadStyleSpec : NamedValueReader2
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512105);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.DominantBaseline;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    /// <summary>
    /// This is the same value the first table entry maps to, so a missing value and that keyword
    /// produce the same coded value.
    /// </summary>
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjss;
    }

    /// <summary>
    /// Every instance gets the one shared static table, so a change made through it is seen by all
    /// callers.
    /// </summary>
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }

    private static Registry2<CodedValue> lookupTable;

    /// <summary>
    /// Runs once before the type is first used and fills in twelve keyword-to-value pairs through
    /// droj, with each keyword read from the resource table.
    /// </summary>
    static CadStyleSpec()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
        lookupTable.droj(ResourceStrings2.GetString(-923524366), StyleCatalog.Primitives2.fjud);
        lookupTable.droj(ResourceStrings2.GetString(-923523240), StyleCatalog.Primitives2.fkew);
        lookupTable.droj(ResourceStrings2.GetString(-923523288), StyleCatalog.Primitives2.fkex);
        lookupTable.droj(ResourceStrings2.GetString(-923524860), StyleCatalog.Primitives2.fjub);
        lookupTable.droj(ResourceStrings2.GetString(-923524845), StyleCatalog.Primitives2.fjug);
        lookupTable.droj(ResourceStrings2.GetString(-923524810), StyleCatalog.Primitives2.fjua);
        lookupTable.droj(ResourceStrings2.GetString(-923524379), StyleCatalog.Primitives2.fjuc);
        lookupTable.droj(ResourceStrings2.GetString(-923524760), StyleCatalog.Primitives2.fjtw);
        lookupTable.droj(ResourceStrings2.GetString(-923524742), StyleCatalog.Primitives2.fjtx);
        lookupTable.droj(ResourceStrings2.GetString(-923524772), StyleCatalog.Primitives2.fjtz);
        lookupTable.droj(ResourceStrings2.GetString(-923524705), StyleCatalog.Primitives2.fjuf);
    }
}
