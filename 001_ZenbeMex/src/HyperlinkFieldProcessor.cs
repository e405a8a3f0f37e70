/// <summary>
/// Node merger that tracks field boundaries as nodes are imported and restyles inline nodes that
/// sit inside a hyperlink field. Merge returns the imported node itself after walking it. It
/// recurses into children only for deep merges.
/// </summary>
internal sealed class HyperlinkFieldProcessor : INodeMerger
{
    /// <summary>
    /// Tracker state carries over between nodes and between Merge calls, so the hyperlink test
    /// depends on the order in which nodes are visited.
    /// </summary>
    private readonly FieldTracker fieldTracker = new FieldTracker();
    private readonly ZenbeMex.Document document;
    /// <summary>
    /// Filled on first use and reused for every later node.
    /// </summary>
    private PropertyBag4 hyperlinkProperties;
    internal HyperlinkFieldProcessor(ZenbeMex.Document document)
    {
        this.document = document;
    }
    ZenbeMex.Node INodeMerger.Merge(ZenbeMex.Node source, ZenbeMex.Node imported, bool isDeep, INodeObserver observer)
    {
        this.ProcessNode(imported, isDeep);
        return imported;
    }
    private void ProcessNode(ZenbeMex.Node node, bool isDeep)
    {
        // The node is tracked before it is formatted, so the field test for this node already
        // reflects it.
        fieldTracker.Track(node);
        this.ApplyHyperlinkFormatting(node);
        if (!isDeep || !node.IsComposite)
        {
            return;
        }
        foreach (ZenbeMex.Node child in (ZenbeMex.CompositeNode)node)
        {
            this.ProcessNode(child, true);
        }
    }
    private void ApplyHyperlinkFormatting(ZenbeMex.Node node)
    {
        ZenbeMex.Inline inline = node as ZenbeMex.Inline;
        if (inline == null)
        {
            return;
        }
        if (!this.IsInHyperlink())
        {
            return;
        }
        // Keys 140, 160, 500, 510 and 520 are cleared first, then the style is applied. Key 50 is
        // removed last whether or not the style set it.
        RemoveStyledKeys(inline.GetRunProperties());
        ApplyHyperlinkStyle(inline.GetRunProperties());
        inline.GetRunProperties().Remove(50);
    }
    private bool IsInHyperlink()
    {
        if (fieldTracker.IsInsideField())
        {
            return fieldTracker.GetCurrentField().FieldType == ZenbeMex.Fields.FieldType.FieldHyperlink;
        }
        return false;
    }
    private static void RemoveStyledKeys(PropertyBag4 properties)
    {
        foreach (int key in properties.GetKeys())
        {
            if (IsHyperlinkStyleKey(key))
            {
                properties.Remove(key);
            }
        }
    }
    private void ApplyHyperlinkStyle(PropertyBag4 properties)
    {
        // Toggles each style key. For example, if the style holds keys A and B and the run has A,
        // then A is removed and B is copied from the style.
        foreach (int key in this.GetHyperlinkProperties().GetKeys())
        {
            if (properties.Contains(key))
            {
                properties.Remove(key);
                continue;
            }
            properties.Set(key, this.GetHyperlinkProperties()[key]);
        }
    }
    private PropertyBag4 GetHyperlinkProperties()
    {
        if (hyperlinkProperties == null)
        {
            // The style is fetched once per processor; each later call returns the cached bag.
            ZenbeMex.Style style = document.Styles.GetByIdentifier(ZenbeMex.StyleIdentifier.Hyperlink, false);
            if (style != null)
            {
                hyperlinkProperties = style.GetProperties(ContentKey.Default);
                PropertyBag4 properties = hyperlinkProperties;
                // Strips the same five keys that RemoveStyledKeys clears, so the toggle never
                // touches them.
                foreach (int key in properties.GetKeys())
                {
                    if (!IsHyperlinkStyleKey(key))
                    {
                        continue;
                    }
                    properties.Remove(key);
                }
            }
            else
            {
                // Without a Hyperlink style an empty bag is cached, so ApplyHyperlinkStyle changes
                // nothing.
                hyperlinkProperties = new PropertyBag4();
            }
        }
        return hyperlinkProperties;
    }
    private static bool IsHyperlinkStyleKey(int key)
    {
        switch (key)
        {
            case 140:
            case 160:
            case 500:
            case 510:
            case 520:
                return true;
            default:
                return false;
        }
    }
}
