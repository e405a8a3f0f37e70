/// <summary>
/// Describes an inherited property whose single named keyword maps to auae, which is also the
/// default. Resolve chooses by node.GetDepth(): 12 yields atzb, 35 looks up the node's label in the
/// keyword map, 36 builds a list of text values, and any other depth throws.
/// </summary>
internal sealed class QuotesProperty : FallbackResolverBase
{
    private static NamedDictionary<ValueCodeBase> valueMap;

    static QuotesProperty()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
    }

    public QuotesProperty()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string PropertyName()
    {
        return StringTable.GetString(1522936505);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 PropertyId()
    {
        return CssProperty2.Quotes;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.auae;
    }

    public override NamedDictionary<ValueCodeBase> ValueMap()
    {
        return valueMap;
    }

    public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
    {
        short kind = node.GetDepth();
        switch (kind)
        {
            case 12:
                {
                    return CssValues.CssValueSet.atzb;
                }

            case 35:
                {
                    // An unknown label throws through CreateName instead of returning null.
                    ValueCodeBase value = ValueMap().Get(node.GetLabel());
                    if (value == null)
                        throw CreateName(node.GetLabel());

                    return value;
                }

            case 36:
                {
                    ValueList list = new ValueList();
                    // Walks GetFirstChild from node, turning each label into a text value; every
                    // node in the chain must have depth 36, or CreateShort reports the depth it
                    // found.
                    while (node != null)
                    {
                        list.ckhk(TextValue.CreateDefault(node.GetLabel()));
                        node = node.GetFirstChild();
                        if (node != null && node.GetDepth() != 36)
                            throw CreateShort(node.GetDepth());
                    }

                    // An odd qjr() result is rejected through CreateKeyword, using the serialized
                    // entry at qjr() - 1; an even result returns the list.
                    if (list.qjr() % 2 == 1)
                        throw CreateKeyword(list[list.qjr() - 1].Serialize());

                    return list;
                }

            default:
                {
                    throw CreateShort(node.GetDepth());
                }
        }
    }
}
