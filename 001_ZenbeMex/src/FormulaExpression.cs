/// <summary>
/// Wraps an ElementItem that pairs a ResourceKey2 title with content. It is built either by
/// converting an existing node or from a title and content. GetFormulaText and GetArguments read
/// through the element, and ToComposite returns the element's own form.
/// </summary>
internal sealed class FormulaExpression : NodeBase2
{
    private readonly ElementItem element;

    internal FormulaExpression(NodeBase2 seq)
    {
        element = ElementItem.dutw((object)seq);
    }

    public FormulaExpression(string title, NodeBase2 content)
    {
        element = new ElementItem(new ResourceKey2(title), (Asn1Collection)new ValueWrapper3(content));
    }

    public FormulaExpression(string title, ItemList5 content)
    {
        element = new ElementItem(new ResourceKey2(title), ValueWrapper3.cnbw(content));
    }

    public string GetFormulaText()
    {
        return element.dutw().eock();
    }

    public NodeBase2[] GetArguments()
    {
        Asn1Collection items = element.duty();
        // A new array is filled on each call, so replacing its entries does not touch the
        // element's collection.
        NodeBase2[] array2 = new NodeBase2[items.Count];
        for (int i = 0; i != array2.Length; i++)
        {
            array2[i] = items[i];
        }
        return array2;
    }

    public override AsnObject ToComposite()
    {
        return element.zip();
    }
}
