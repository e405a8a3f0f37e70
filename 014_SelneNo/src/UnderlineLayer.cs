/// <summary>
/// Parses the text-decoration-line property, whose five keywords map through a static registry to
/// shared value objects. An empty value is rejected, and the default is a list holding only the
/// first registered value. CreateExpression collects one parsed value per step into an OptionList,
/// parsing through the base class and moving to the next context with __n3e50055970a61cd72dff2346
/// until it returns null. Because of the do-while, the starting context is always parsed at least
/// once, so the result holds at least one entry.
/// </summary>
internal sealed class UnderlineLayer : NamedValueReader
{
    private static Registry<ValueBase> lookup;

    static UnderlineLayer()
    {
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
        lookup.ceqf(StringDecoder.DecodeString(312700137), ValueCatalog.StandardProperties.bvqb);
        lookup.ceqf(StringDecoder.DecodeString(312700153), ValueCatalog.StandardProperties.bvqc);
        lookup.ceqf(StringDecoder.DecodeString(312700040), ValueCatalog.StandardProperties.bvqd);
        lookup.ceqf(StringDecoder.DecodeString(312700055), ValueCatalog.StandardProperties.bvqe);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312676806);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.TextDecorationLine;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateRoot()
    {
        return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.bvjh });
    }

    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }

    public override ValueBase CreateExpression(Context2 relative, ParseContext renderContext)
    {
        OptionList retVal = new OptionList();
        do
        {
            retVal.Add(base.CreateExpression(relative, renderContext));
            relative = relative.__n3e50055970a61cd72dff2346();
        } while (relative != null);

        return retVal;
    }
}
