/*
 * Presents an OfficeMath node as a fixed inline drawing item. The layout is built once by
 * MathLayoutBuilder and cached, and MeasureSize reads its size. LayoutHeight and LayoutWidth call
 * EnsureMeasured first and then return the measured size. Alignment comes from the math
 * properties' justification, or from the enclosing paragraph in one structured-tag case. The
 * remaining overrides return constants: not floating, visible, no border or shadow, empty name and
 * alt text, null description.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;

internal sealed class MathLayoutAdapter : ShapeDrawingBase
{
    private LayoutItem2 layout;

    private readonly OfficeMath officeMath;

    internal MathLayoutAdapter(OfficeMath math)
    {
        officeMath = math;
    }

    internal override void AttachContext(LinkedShape shape)
    {
        linkedShape = shape;
    }

    protected override SizeF MeasureSize()
    {
        // GetLayout is called twice here, but the cache means the layout is built only once.
        return new SizeF(GetLayout().GetSize().Width, GetLayout().GetSize().Height);
    }

    internal ParagraphAlignment GetAlignment()
    {
        DefaultSchema properties = officeMath.GetProperties() as DefaultSchema;
        Paragraph paragraph = (Paragraph)officeMath.GetAncestor(NodeType.Paragraph);
        // The flag is true only for a paragraph whose parent is a structured document tag and
        // which is first or last in that block.
        bool flag = paragraph != null && paragraph.ParentNode.NodeType == NodeType.StructuredDocumentTag
                                      && (paragraph.IsFirstInBlock() || paragraph.IsLastInBlock());
        // When the flag is set, the paragraph's own alignment wins even if math properties exist.
        // With no properties and no flag, the result is Center.
        if (properties == null | flag)
        {
            if (!flag)
            {
                return ParagraphAlignment.Center;
            }
            return paragraph.ParagraphFormat.Alignment;
        }
        // Right, Center and CenterGroup map directly. Every other justification falls back to
        // Left.
        switch (properties.GetJustification())
        {
            case OfficeMathJustification.Right:
                return ParagraphAlignment.Right;
            case OfficeMathJustification.Center:
                return ParagraphAlignment.Center;
            case OfficeMathJustification.CenterGroup:
                return ParagraphAlignment.MathElementCenterAsGroup;
            default:
                return ParagraphAlignment.Left;
        }
    }

    private static LayoutItem2 BuildLayout(OfficeMath math)
    {
        MathLayoutBuilder builder = new MathLayoutBuilder();
        return builder.Build(math);
    }

    internal override double LayoutHeight
    {
        get
        {
            // Both size properties depend on the base having filled measuredSize before it is
            // read.
            EnsureMeasured();
            return measuredSize.Height;
        }
    }

    internal override double LayoutWidth
    {
        get
        {
            EnsureMeasured();
            return measuredSize.Width;
        }
    }

    internal override Node GetNode()
    {
        return officeMath;
    }

    internal override bool IsInline => true;

    internal override bool IsFloating()
    {
        return false;
    }

    internal override bool IsVisible()
    {
        return true;
    }

    internal override bool HasOverlay => false;

    internal override bool HasBorder()
    {
        return false;
    }

    internal override string GetAltText()
    {
        return string.Empty;
    }

    internal override string GetName()
    {
        return string.Empty;
    }

    internal override string GetDescription()
    {
        return null;
    }

    internal override bool AllowsResize()
    {
        return false;
    }

    internal override bool IsAnchored()
    {
        return false;
    }

    internal override bool IsLocked()
    {
        return false;
    }

    internal override bool HasShadow()
    {
        return false;
    }

    internal override bool IsHidden()
    {
        return false;
    }

    internal override bool IsTransparent()
    {
        return false;
    }

    internal override WrapType GetWrapType()
    {
        return WrapType.Inline;
    }

    internal LayoutItem2 GetLayout()
    {
        // Built on first use and reused afterwards, so later changes to the math node do not reach
        // a layout already built.
        if (layout == null)
        {
            layout = BuildLayout(officeMath);
        }
        return layout;
    }
}
