/*
 * Merges node formatting for the Hyperlink style. MergeNodes copies the source format onto the
 * target through the base class, then marks the result's font with StyleIdentifier.Hyperlink. When
 * the result has no font of its own, it tags each node in a range instead. ShouldCopyProperty
 * decides which inline attributes are kept, comparing values against the Hyperlink, base and
 * DefaultParagraphFont styles.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class HyperlinkStyler : StyleBase, INodeMerger
{
    internal HyperlinkStyler(StyleIdentifier styleIdentifier, StyleCollection styles) : base(styleIdentifier, styles)
    {
    }

    Node INodeMerger.MergeNodes(Node source, Node target, bool flag, INodeReplacer replacer)
    {
        var adjusted = CopyNodeFormat(source, target);
        
        // When adjusted has no font, each node enumerated from the range that starts and ends at
        // it is tagged instead; nodes without a font are skipped.
        if (!ApplyHyperlinkStyle(adjusted))
        {
            using (var enumerator = new NodeRange(adjusted, adjusted).GetEnumerator())
            {
                while (enumerator.MoveNext())
                    ApplyHyperlinkStyle(enumerator.Current);
            }
        }
        return adjusted;
    }
    
    private static bool ApplyHyperlinkStyle(Node node)
    {
        Font f = GetFont(node);

        if (f == null)
            return false;
        
        f.StyleIdentifier = StyleIdentifier.Hyperlink;
        return true;
    }
    
    /// <summary>
    /// Fonts come only from Inline nodes or from top-level shapes whose GetData() is non-null; any
    /// other node yields null.
    /// </summary>
    private static Font GetFont(Node node)
    {
        if (node is Inline)
            return ((Inline)node).Font;
        if (node is ShapeBase shape && shape.IsTopLevel && shape.GetData() != null)
            return shape.Font;

        return null;
    }

    protected override void ApplyInlineFormat(Inline result, Inline duplicate)
    {
        CopyInlineFormat(result, duplicate);
    }

    protected override bool ShouldCopyProperty(int attrKey, object attrValue, Inline node)
    {
        // The tests short-circuit in order, so IsCopyableValue runs only when the other three
        // reject the attribute.
        return IsHyperlinkProperty(attrKey) ||
               base.ShouldCopyProperty(attrKey, attrValue, node) ||
               MatchesAnyStyle(attrKey, node) ||
               IsCopyableValue(attrKey, attrValue);
    }

    /// <summary>
    /// Checks whether the attribute contributes to hyperlinks formatting.
    /// </summary>
    private static bool IsHyperlinkProperty(int attrKey)
    {
        switch (attrKey)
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

    private bool MatchesAnyStyle(int attrKey, Inline node)
    {
        Style hyperlinkStyle = GetStyle(StyleIdentifier.Hyperlink);
        return MatchesStyleValue(hyperlinkStyle, attrKey, node) || 
               MatchesStyleValue(GetBaseStyle(), attrKey, node);
    }

    private bool MatchesStyleValue(Style style, int attrKey, Inline node)
    {
        if (style == null)
            return false;

        object styleAttrValue = style.FetchAttr(attrKey, false);
        if (styleAttrValue == null)
            return false;

        // Any BoolValueWrapper value counts as a match, whatever it holds.
        if (styleAttrValue is BoolValueWrapper)
            return true;

        // Otherwise the style value must equal both the DefaultParagraphFont value and the node's
        // own run value; a style value that differs from the default never matches.
        object defaultValue = GetDefaultValue(attrKey);
        if (styleAttrValue.Equals(defaultValue))
        {
            object nodeAttrValue = node.GetRunProperties().GetValue(attrKey);
            return styleAttrValue.Equals(nodeAttrValue);
        }
        return false;
    }

    private object GetDefaultValue(int attrKey)
    {
        Style defaultParagraphFont = GetStyle(StyleIdentifier.DefaultParagraphFont);
        if (defaultParagraphFont == null)
            return null;

        // The keys listed in AllowsInheritance are fetched without inheritance. A missing
        // DefaultParagraphFont gives null, which a non-null style value never equals.
        return defaultParagraphFont.FetchAttr(attrKey, AllowsInheritance(attrKey));
    }

    private static bool AllowsInheritance(int attrKey)
    {
        switch (attrKey)
        {
            case 12:
            case 13:
            case 14:
            case 15:
            case 890:
            case 10010:
                return false;
            default:
                return true;
        }
    }

    private Style GetStyle(StyleIdentifier styleIdentifier)
    {
        // Without a base style every lookup yields null, which MatchesStyleValue treats as no
        // match.
        if (GetBaseStyle() == null)
            return null;

        return GetBaseStyle().Styles.FindStyle(styleIdentifier, true);
    }
}
