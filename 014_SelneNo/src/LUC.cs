/// <summary>
/// Handles the border-image-repeat property as a list of keywords. A static lookup maps four
/// decoded keywords to catalog values. CreateRoot yields a one-entry list holding bvkc.
/// CreateExpression walks the linked context chain and parses each node with the base reader into
/// an OptionList. PassThroughFilter2 hands back the iterator it receives.
/// </summary>
internal sealed class BorderRepeatProperty : NamedValueReader
{
    private static Registry<ValueBase> lookup;
    static BorderRepeatProperty()
    {
        // The static constructor fills this lookup once, before first use, and every instance
        // returns the same shared object.
        lookup = new Registry<ValueBase>();
        lookup.ceqf(StringDecoder.DecodeString(312694343), ValueCatalog.StandardProperties.bvkc);
        lookup.ceqf(StringDecoder.DecodeString(312695798), ValueCatalog.StandardProperties.bvkd);
        lookup.ceqf(StringDecoder.DecodeString(312695691), ValueCatalog.StandardProperties.bvke);
        lookup.ceqf(StringDecoder.DecodeString(312695711), ValueCatalog.StandardProperties.bvkf);
    }
    public override string GetName()
    {
        return StringDecoder.DecodeString(312674417);
    }
    public override CssProperty GetKind()
    {
        return CssProperty.BorderImageRepeat;
    }
    public override bool IsEmptyAllowed()
    {
        return true;
    }
    public override ValueBase CreateRoot()
    {
        return new OptionList(new ValueBase[] { ValueCatalog.StandardProperties.bvkc });
    }
    public override Registry<ValueBase> GetLookup()
    {
        return lookup;
    }
    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        OptionList list = new OptionList();
        // Each step follows the chain to the next context until it is null; a null starting
        // context yields an empty list rather than null.
        for (; context != null; context = context.__n3e50055970a61cd72dff2346())
        {
            list.Add(base.CreateExpression(context, parseContext));
        }
        return list;
    }
}
internal sealed class PassThroughFilter2 : AttributedTextIterator
{
    /// <summary>
    /// The argument is returned unchanged, so applying this filter adds no transformation.
    /// </summary>
    public AttributedTextIterator Apply(AttributedTextIterator iterator)
    {
        return iterator;
    }
}
