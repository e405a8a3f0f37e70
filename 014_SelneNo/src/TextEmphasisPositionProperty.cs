/// <summary>
/// Describes an inherited CSS property whose four-keyword table (Over, Under, Right, Left) is built
/// once in the static constructor. Its default is the pair Over Right. ResolveValue walks from the
/// given node down the first-child chain, resolves each node with the base logic and collects the
/// results into one list.
/// </summary>
sealed class TextEmphasisPositionProperty : PropertyBase
{
    static NamedDictionary<ValueCodeBase> valueMap;

    static TextEmphasisPositionProperty()
    {
        valueMap = new NamedDictionary<ValueCodeBase>();
        valueMap.Set(StringTable.GetString(1522938040), CssValues.CssValueSet.Over);
        valueMap.Set(StringTable.GetString(1522938029), CssValues.CssValueSet.Under);
        valueMap.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.Right);
        valueMap.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.Left);
    }

    public TextEmphasisPositionProperty()
    {
    }

    public override string GetName() => StringTable.GetString(1522945493);

    public override CssProperty2 GetInitialValue() => CssProperty2.TextEmphasisPosition;

    public override bool IsInherited() => true;

    /// <summary>
    /// A new list is built on each call, so changing a returned default never alters later ones.
    /// </summary>
    public override ValueCodeBase GetDefaultValue() => new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.Over, CssValues.CssValueSet.Right });

    public override NamedDictionary<ValueCodeBase> GetValueMap() => valueMap;

    public override ValueCodeBase ResolveValue(INodeTree node, StyleResolver resolver)
    {
        var result = new ValueList();
        for (var current = node; current != null; current = current.GetFirstChild())
        {
            result.Add(base.ResolveValue(current, resolver));
        }

        return result;
    }
}
