/// <summary>
/// Maps break style keywords to values.
/// </summary>
internal sealed class BorderBreakStyleMap : NamedValueReader2
{
    /// <summary>
    /// Keyword-to-value table shared by all instances and filled once by the static constructor.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;

    static BorderBreakStyleMap()
    {
        // The constructor registers thirteen keyword strings through droj, each paired with a
        // catalog value. The first value, fjss, is also the one CreateDefault returns.
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
        lookupTable.droj(ResourceStrings2.GetString(-923523868), StyleCatalog.Primitives2.fjzy);
        lookupTable.droj(ResourceStrings2.GetString(-923524335), StyleCatalog.Primitives2.fjzx);
        lookupTable.droj(ResourceStrings2.GetString(-923523864), StyleCatalog.Primitives2.fkei);
        lookupTable.droj(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.fjsx);
        lookupTable.droj(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.fjtb);
        lookupTable.droj(ResourceStrings2.GetString(-923516464), StyleCatalog.Primitives2.fkej);
        lookupTable.droj(ResourceStrings2.GetString(-923516508), StyleCatalog.Primitives2.fkek);
        lookupTable.droj(ResourceStrings2.GetString(-923523843), StyleCatalog.Primitives2.fkel);
        lookupTable.droj(ResourceStrings2.GetString(-923516504), StyleCatalog.Primitives2.fkem);
        lookupTable.droj(ResourceStrings2.GetString(-923523904), StyleCatalog.Primitives2.fken);
        lookupTable.droj(ResourceStrings2.GetString(-923523873), StyleCatalog.Primitives2.fkeo);
        lookupTable.droj(ResourceStrings2.GetString(-923516485), StyleCatalog.Primitives2.fkep);
    }

    /// <summary>
    /// Returns the name of the property this reader handles, read from the resource strings.
    /// </summary>
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512334);
    }

    /// <summary>
    /// Reports CssProperty.BreakInside as the property whose values this table supplies.
    /// </summary>
    public override CssProperty GetValueType()
    {
        return CssProperty.BreakInside;
    }

    /// <summary>
    /// Returns false, so this reader is reported as not constant.
    /// </summary>
    public override bool IsConstant()
    {
        return false;
    }

    /// <summary>
    /// The default is fjss, the same value registered first in the table, so an unset value and
    /// that first keyword resolve alike.
    /// </summary>
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjss;
    }

    /// <summary>
    /// Returns the static table built in the static constructor, so every instance looks keywords
    /// up in the same registry.
    /// </summary>
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
