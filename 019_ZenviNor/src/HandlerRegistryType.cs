/// <summary>
/// Describes a constant-valued style property of type FontVariantEastAsian, whose keywords are
/// looked up in a shared static table that maps ten resource strings to catalog values. The default
/// value, fjsu, is also the value of the first table entry.
/// </summary>
internal sealed class HandlerRegistryType : NamedValueReader2
{
    #region Fields

    private static Registry2<CodedValue> tags;
    #endregion


    static HandlerRegistryType()
    {
        // The static constructor fills the table once. GetLookupTable returns this same object, so
        // every instance and caller shares it.
        tags = new Registry2<CodedValue>();
        tags.droj(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.fjsu);
        tags.droj(ResourceStrings2.GetString(-923518268), StyleCatalog.Primitives2.fkah);
        tags.droj(ResourceStrings2.GetString(-923518264), StyleCatalog.Primitives2.fkai);
        tags.droj(ResourceStrings2.GetString(-923518244), StyleCatalog.Primitives2.fkaj);
        tags.droj(ResourceStrings2.GetString(-923518304), StyleCatalog.Primitives2.fkak);
        tags.droj(ResourceStrings2.GetString(-923518284), StyleCatalog.Primitives2.fkal);
        tags.droj(ResourceStrings2.GetString(-923518333), StyleCatalog.Primitives2.fkam);
        tags.droj(ResourceStrings2.GetString(-923518319), StyleCatalog.Primitives2.fkan);
        tags.droj(ResourceStrings2.GetString(-923518368), StyleCatalog.Primitives2.fkao);
        tags.droj(ResourceStrings2.GetString(-923523156), StyleCatalog.Primitives2.fkap);
    }

    #region Public members

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511922);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.FontVariantEastAsian;
    }

    public override bool IsConstant()
    {
        return true;
    }

    /// <summary>
    /// Returns the same value registered under the first key.
    /// </summary>
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjsu;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return tags;
    }
    #endregion
}
