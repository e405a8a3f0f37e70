/*
 * Supplies themed text-formatting values for a shape's text content, choosing between two sources
 * by UsesDarkTheme. When it is true, values come from the content's own run format and the root
 * node is the primary paragraph's run properties. When false, values come from the style source's
 * run format and the root node is the content's run format.
 */
using System.Collections.Generic;

internal sealed class ChildNodeSource : ThemedPropertyHost
{
    private readonly ShapeTextContent textContent;

    internal ChildNodeSource(ShapeTextContent content, ChartContainer container) : base(container)
    {
        textContent = content;
    }

    protected override object ResolveValue(int key)
    {
        if (this.UsesDarkTheme())
        {
            if (FormattingMapper.HasFormatting(textContent.GetTextRunFormat(), key))
            {
                return this.ReadThemedValue(key, textContent.GetTextRunFormat());
            }
        }
        else if (FormattingMapper.HasFormatting(this.GetStyleSource().GetTextRunFormat(), key))
        {
            return this.ReadThemedValue(key, this.GetStyleSource().GetTextRunFormat());
        }
        // Returns null when the chosen source has no formatting for the key; the other source is
        // never consulted.
        return null;
    }

    protected override IEnumerable<BorderSet6> EnumerateParts()
    {
        return new NodeSequence(textContent.GetParagraphs(), this.UsesDarkTheme());
    }

    protected override IEnumerable<Paragraph3> EnumerateSpans()
    {
        return textContent.GetParagraphs();
    }

    /// <summary>
    /// The flag is ignored; every call only makes sure the content has a paragraph.
    /// </summary>
    protected override void SetDirty(bool value)
    {
        textContent.EnsureHasParagraph();
    }

    internal override BorderSet6 GetRootNode()
    {
        return !this.UsesDarkTheme() ? textContent.GetTextRunFormat() : textContent.GetPrimaryParagraph().EnsureRunProps();
    }
}
