/*
 * Picks the font slot for a footnote reference and adjusts shape wrapping for a parent.
 * GetReferenceFontSlot reads the footnote or endnote number style from the enclosing section. The
 * four GB styles map to NY.FarEast; every other style, and any node that is not a Footnote, maps
 * to NY.Ascii.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Notes;

internal static class NodeFormatHelper
{
    internal static NY GetReferenceFontSlot(Node node)
    {
        Footnote footnote = node as Footnote;
        if (footnote != null)
        {
            NumberStyle numberStyle = GetNumberStyle(footnote);
            return GetFontSlot(numberStyle);
        }

        return NY.Ascii;
    }

    internal static void FixWrapType(Ana shape, NodeType parentType)
    {
        if (shape == null)
            return;

        // Inline always becomes Square, and None becomes TopBottom unless the parent is a
        // Paragraph. Other wrap types and a null shape are left alone.
        switch (shape.I())
        {
            case WrapType.Inline:
                shape.J(ZenbeMex.Drawing.WrapType.Square);
                break;

            case ZenbeMex.Drawing.WrapType.None:
                if (parentType != ZenbeMex.NodeType.Paragraph)
                    shape.J(ZenbeMex.Drawing.WrapType.TopBottom);
                break;
        }
    }

    private static NY GetFontSlot(NumberStyle numberStyle)
    {
        switch (numberStyle)
        {
            case NumberStyle.GB1:
            case NumberStyle.GB2:
            case NumberStyle.GB3:
            case NumberStyle.GB4:
                return NY.FarEast;

            default:
                return NY.Ascii;
        }
    }

    private static NumberStyle GetNumberStyle(Footnote a)
    {
        // Without a Section ancestor, or for any other footnote type, NumberStyle.None is
        // returned.
        Node section = a.GetAncestor(NodeType.Section);
        var s = section as ZenbeMex.Section;
        if (s != null)
        {
            switch (a.FootnoteType)
            {
                case FootnoteType.Footnote:
                    return s.h().l();
                case FootnoteType.Endnote:
                    return s.h().m();
            }
        }

        return NumberStyle.None;
    }
}
