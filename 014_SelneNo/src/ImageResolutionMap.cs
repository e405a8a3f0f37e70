/// <summary>
/// CSS property rule reported as CssProperty2.ImageResolution. It is inherited and defaults to a
/// one-item list holding OneDppx. It accepts two keywords, mapped to FromImage and Snap in a static
/// table that all instances share. Resolve builds a ValueList by resolving through the base for the
/// given node, then its first child, then that child's first child, and so on until a node has no
/// first child.
/// </summary>
internal sealed class ImageResolutionMap : KeywordPropertyRule
{
    private static NamedDictionary<ValueCodeBase> keywords;

    static ImageResolutionMap()
    {
        keywords = new NamedDictionary<ValueCodeBase>();
        keywords.Set(StringTable.GetString(1522934997), CssValues.CssValueSet.FromImage);
        keywords.Set(StringTable.GetString(1522934980), CssValues.CssValueSet.Snap);
    }

    public ImageResolutionMap()
    {
    }

    public override string GetName()
    {
        return StringTable.GetString(1522946265);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.ImageResolution;
    }

    public override bool IsInherited()
    {
        return true;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.OneDppx });
    }

    public override NamedDictionary<ValueCodeBase> GetTypeResolvers()
    {
        return keywords;
    }

    public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
    {
        ValueList s = new ValueList();

        do
        {
            s.Add(base.Resolve(node, resolver));
            node = node.GetFirstChild();
        }
        while (node != null);

        return s;
    }
}
