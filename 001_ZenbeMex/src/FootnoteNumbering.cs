/*
 * Holds two independent helpers. GetFootnoteScript reads the footnote or endnote number style from
 * the enclosing section's page setup and maps it to a script class. ApplyWrapType rewrites a shape
 * layout's wrap type according to its parent node type.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Notes;

/// <summary>
/// Footnote numbering and wrapping helpers.
/// </summary>
internal static class FootnoteNumbering
{
    internal static ScriptClass GetFootnoteScript(Node node)
    {
        var footnote = node as Footnote;
        if (footnote != null)
            return GetScript(GetNumberStyle(footnote));
        return ScriptClass.Ascii;
    }

    internal static void ApplyWrapType(ShapeLayout3 layout, NodeType parentType)
    {
        if (layout == null)
            return;

        WrapType wrapType = layout.WrapType();
        if (wrapType != WrapType.Inline)
        {
            // Inline always becomes Square, and None becomes TopBottom only when the parent is not
            // a paragraph; every other wrap type is left alone.
            if (wrapType == WrapType.None && parentType != NodeType.Paragraph)
                layout.WrapType(WrapType.TopBottom);
        }
        else
        {
            layout.WrapType(WrapType.Square);
        }
    }

    private static ScriptClass GetScript(NumberStyle style)
    {
        // Relies on GB1 through GB4 being contiguous in the enum; any other style, including None,
        // yields Ascii.
        if (style >= NumberStyle.GB1 && style <= NumberStyle.GB4)
            return ScriptClass.FarEast;
        return ScriptClass.Ascii;
    }

    private static NumberStyle GetNumberStyle(Footnote footnote)
    {
        var section = footnote.GetAncestor(NodeType.Section) as Section;
        if (section != null)
        {
            PageSetup2 setup = section.GetInternalPageSetup();
            switch (footnote.FootnoteType)
            {
                case FootnoteType.Footnote:
                    return setup.GetFootnoteNumberStyle();
                case FootnoteType.Endnote:
                    return setup.GetEndnoteNumberStyle();
            }
        }
        // Reached for a footnote with no Section ancestor or with a type other than the two
        // handled, which makes GetFootnoteScript return Ascii.
        return NumberStyle.None;
    }
}
