/// <summary>
/// Merges a source node into a target as a hyperlink and gives the result the Hyperlink character
/// style. It also decides which run properties belong to that hyperlink formatting. Merge combines
/// the two nodes through the inherited byyp. It then sets the style on the merged node's own font,
/// or, if that node has no font, on each node in the NodeRange from the merged node to itself.
/// IsHyperlinkProperty accepts a key if any of these holds: the key is in a fixed list, the base
/// accepts it, the Hyperlink style or byyp()'s style sets it, or iin.byyp accepts the key and
/// value.
/// </summary>
internal sealed class HyperlinkStyleApplier : iin, INodeMerger
{
    internal HyperlinkStyleApplier(ZenbeMex.StyleIdentifier styleIdentifier, ZenbeMex.StyleCollection styles) : base(styleIdentifier, styles)
    {
    }
    ZenbeMex.Node INodeMerger.Merge(ZenbeMex.Node target, ZenbeMex.Node source, bool option, INodeObserver observer)
    {
        ZenbeMex.Node merged = this.byyp(target, source);
        if (!ApplyHyperlinkStyle(merged))
        {
            using (System.Collections.Generic.IEnumerator<ZenbeMex.Node> nodes = new NodeRange(merged, merged).GetEnumerator())
            {
                while (nodes.MoveNext())
                {
                    ApplyHyperlinkStyle(nodes.Current);
                }
            }
        }
        return merged;
    }
    /// <summary>
    /// Only inline nodes, and top-level shapes whose fewu() is non-null, supply a font. Any other
    /// node is left unchanged and reports false.
    /// </summary>
    private static bool ApplyHyperlinkStyle(ZenbeMex.Node node)
    {
        ZenbeMex.Font font = GetFont(node);
        if (font == null)
        {
            return false;
        }
        font.StyleIdentifier = ZenbeMex.StyleIdentifier.Hyperlink;
        return true;
    }
    private static ZenbeMex.Font GetFont(ZenbeMex.Node node)
    {
        if (node is ZenbeMex.Inline)
        {
            return ((ZenbeMex.Inline)node).Font;
        }
        if (node is ZenbeMex.Drawing.ShapeBase && ((ZenbeMex.Drawing.ShapeBase)node).IsTopLevel && ((ZenbeMex.Drawing.ShapeBase)node).fewu() != null)
        {
            return ((ZenbeMex.Drawing.ShapeBase)node).Font;
        }
        return null;
    }
    protected override void CopyInlineFormatting(ZenbeMex.Inline target, ZenbeMex.Inline source)
    {
        byyq(target, source);
    }
    protected override bool IsHyperlinkProperty(int key, object value, ZenbeMex.Inline inline)
    {
        return IsAlwaysHyperlinkProperty(key) || base.IsHyperlinkProperty(key, value, inline) || this.IsSetByHyperlinkStyle(key, inline) || iin.byyp(key, value);
    }
    private static bool IsAlwaysHyperlinkProperty(int key)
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
    private bool IsSetByHyperlinkStyle(int key, ZenbeMex.Inline inline)
    {
        ZenbeMex.Style hyperlinkStyle = this.GetStyle(ZenbeMex.StyleIdentifier.Hyperlink);
        return this.IsSetByStyle(hyperlinkStyle, key, inline) || this.IsSetByStyle(this.byyp(), key, inline);
    }
    private bool IsSetByStyle(ZenbeMex.Style style, int key, ZenbeMex.Inline inline)
    {
        if (style == null)
        {
            return false;
        }
        // A style counts as setting the key if it holds a BoolValue for it. It also counts if its
        // value equals the default-paragraph-font value and the inline's own value is that same
        // value. For example, a style value equal to the default that differs from the inline's
        // value gives false.
        object styleValue = style.fiug(key, false);
        if (styleValue == null)
        {
            return false;
        }
        if (styleValue is BoolValue)
        {
            return true;
        }
        object defaultValue = GetDefaultValue(key);
        if (styleValue.Equals(defaultValue))
        {
            object inlineValue = inline.fgfg().eeky(key);
            return styleValue.Equals(inlineValue);
        }
        return false;
    }
    private object GetDefaultValue(int key)
    {
        ZenbeMex.Style defaultStyle = this.GetStyle(ZenbeMex.StyleIdentifier.DefaultParagraphFont);
        if (defaultStyle == null)
        {
            return null;
        }
        return defaultStyle.fiug(key, ShouldResolveInherited(key));
    }
    private static bool ShouldResolveInherited(int key)
    {
        // The unsigned test matches keys 12 to 15 in one comparison, because keys below 12 wrap
        // round to large unsigned values. These keys, along with 890 and 10010, are read with
        // false as fiug's second argument; every other key is read with true.
        if ((uint)(key - 12) <= 3u || key == 890 || key == 10010)
        {
            return false;
        }
        return true;
    }
    private ZenbeMex.Style GetStyle(ZenbeMex.StyleIdentifier identifier)
    {
        // Without a byyp() value no style can be found, so IsSetByStyle and GetDefaultValue fall
        // back to false and null.
        if (this.byyp() == null)
        {
            return null;
        }
        return this.byyp().Styles.fiwt(identifier, true);
    }
}
