/// <summary>
/// Descriptor for CssProperty2.TextDecorationLine: it is not inherited, its default is a list
/// holding None, and its five keyword entries are built once in the static constructor.
/// ResolveValue walks from the given node down its first-child chain and adds each node's
/// base-resolved value, so the list always has at least one entry; a node whose child has a child
/// yields three.
/// </summary>
internal sealed class TextDecorationLineDescriptor : PropertyBase
{
    private static NamedDictionary<ValueCodeBase> values;

    static TextDecorationLineDescriptor()
    {
        values = new NamedDictionary<ValueCodeBase>();
        values.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
        values.Set(StringTable.GetString(1522937894), CssValues.CssValueSet.Underline);
        values.Set(StringTable.GetString(1522937878), CssValues.CssValueSet.Overline);
        values.Set(StringTable.GetString(1522937863), CssValues.CssValueSet.LineThrough);
        values.Set(StringTable.GetString(1522938096), CssValues.CssValueSet.Blink);
    }

    public TextDecorationLineDescriptor()
    {
    }

    public override string DisplayName() => StringTable.GetString(1522945345);

    public override CssProperty2 DecorationLine() => CssProperty2.TextDecorationLine;

    public override bool IsInheritable() => false;

    /// <summary>
    /// A new list is built on each call, so changing one caller's default leaves the next
    /// unaffected.
    /// </summary>
    public override ValueCodeBase DefaultValue() => new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.None });

    public override NamedDictionary<ValueCodeBase> Values() => values;

    public override ValueCodeBase ResolveValue(INodeTree node, StyleResolver resolver)
    {
        var result = new ValueList();
        do
        {
            result.Add(base.ResolveValue(node, resolver));
            node = node.GetFirstChild();
        }
        while (node != null);
        return result;
    }
}
