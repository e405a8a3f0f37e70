/// <summary>
/// Named-value reader for font-variant-east-asian that allows an empty value and uses the catalog
/// value registered under "normal" as its initial value. The static constructor fills a single
/// registry with ten keywords, each mapped to a catalog value. GetLookup returns that same shared
/// instance to every caller, so any change to it is seen by all users of this reader.
/// </summary>
internal sealed class EastAsianVariantProperty : NamedValueReader
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return "font-variant-east-asian";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.FontVariantEastAsian;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        return ValueCatalog.StandardProperties.bvji;
    }

    private static Registry<ValueBase> values;

    static EastAsianVariantProperty()
    {
        values = new Registry<ValueBase>();
        values.ceqf("normal", ValueCatalog.StandardProperties.bvji);
        values.ceqf("sub", ValueCatalog.StandardProperties.bvqv);
        values.ceqf("super", ValueCatalog.StandardProperties.bvqw);
        values.ceqf("middle", ValueCatalog.StandardProperties.bvqx);
        values.ceqf("text-top", ValueCatalog.StandardProperties.bvqy);
        values.ceqf("text-bottom", ValueCatalog.StandardProperties.bvqz);
        values.ceqf("top", ValueCatalog.StandardProperties.bvra);
        values.ceqf("bottom", ValueCatalog.StandardProperties.bvrb);
        values.ceqf("inherit", ValueCatalog.StandardProperties.bvrc);
        values.ceqf("length", ValueCatalog.StandardProperties.bvrd);
    }

    public override Registry<ValueBase> GetLookup()
    {
        return values;
    }
}
