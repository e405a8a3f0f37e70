/*
 * Defines the common layout view of drawing nodes. CreateLayout picks the concrete type by node
 * type: VmlShapeLayout for shapes and group shapes in VML markup, ShapeWrapper2 for other shapes,
 * OfficeMathElement for math, and an exception for anything else. Subclasses supply the abstract
 * queries, and the virtual checks default to false. A subclass stores a TextboxNode in
 * layoutSource and then calls UpdateCachedSize. That method measures the node into cachedSize and
 * clears the field.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;

using System;
using System.Drawing;

internal abstract class ShapeLayoutBase2
{
    [ZenbeMex.XAttr.xzi]
    protected TextboxNode layoutSource;
    internal abstract void Bind(TextboxNode node);
    internal abstract double PositionX { get; }
    internal abstract double PositionY { get; }
    internal abstract Node GetNode();
    internal abstract bool IsFloating { get; }
    internal abstract bool IsInlineShape();
    internal abstract bool IsHidden { get; }
    internal abstract bool HasImageData();
    internal abstract string GetTitle();
    internal abstract string GetAltText();
    internal abstract string GetLinkTarget();
    internal abstract bool IsGroup();
    internal abstract bool IsPicture();
    internal abstract bool IsTextBox();
    internal abstract bool IsRotated();
    internal abstract bool IsLocked();
    internal abstract bool IsBehindText();
    internal abstract WrapType GetWrapType();
    /// <summary>
    /// Stays SizeF.Empty until a measurement runs; a skipped measurement keeps the previous size.
    /// </summary>
    protected SizeF cachedSize = SizeF.Empty;
    protected ShapeLayoutBase2() { }
    internal static ShapeLayoutBase2 CreateLayout(Node node)
    {
        NodeType nodeType = node.NodeType;
        switch (nodeType)
        {
            case NodeType.Shape:
            case NodeType.GroupShape:
                {
                    ShapeBase sb = (ShapeBase)node;
                    if (sb.MarkupLanguage == ShapeMarkupLanguage.Vml)
                    {
                        return new VmlShapeLayout(sb);
                    }
                    else
                    {
                        return new ShapeWrapper2(sb);
                    }
                }
            case NodeType.OfficeMath:
                {
                    return new OfficeMathElement((OfficeMath)node);
                }
            default:
                {
                    throw new InvalidOperationException(StringTable.cgza(1246949699));
                }
        }
    }
    internal virtual bool IsEmpty()
    {
        return false;
    }
    protected static bool HasImage(ShapeBase s)
    {
        // Only plain shapes can report an image; group shapes give false without reaching the
        // cast.
        return ((s.NodeType == NodeType.Shape) && ((Shape)s).HasImage);
    }
    internal virtual bool IsAnchored()
    {
        return false;
    }
    internal virtual bool IsSpecial()
    {
        return false;
    }
    internal virtual bool IsDecorative()
    {
        return false;
    }
    internal bool IsRectangleLike()
    {
        // Only Shape nodes of type Rectangle or TextBox count, so group shapes and math give
        // false.
        Shape s = GetNode() as Shape;
        if (s != null)
        {
            ShapeType st = s.ShapeType;
            if (st == ShapeType.Rectangle || st == ShapeType.TextBox)
                return true;
        }
        return false;
    }
    protected void UpdateCachedSize()
    {
        // Measurement runs only when a source is set and its fars() check passes. layoutSource is
        // cleared either way, so a second call does nothing until a new source is stored.
        if (layoutSource != null && layoutSource.fars())
        {
            cachedSize = ComputeSize();
            // Inline shapes with a nonzero NodeFilter2.ehsv value swap the measured width and
            // height, so 100 by 40 is cached as 40 by 100.
            if (IsImageSwapWidthHeight())
            {
                cachedSize = new SizeF(cachedSize.Height, cachedSize.Width);
            }
        }
        layoutSource = null;
    }
    protected virtual SizeF ComputeSize()
    {
        // Takes the Size of what LinkTarget.bpxh(...).ecxz() returns, so layoutSource must still
        // be set, as it is inside UpdateCachedSize.
        return LinkTarget.bpxh(layoutSource).ecxz().Size;
    }
    internal virtual bool NeedsResize()
    {
        return false;
    }
    private bool IsImageSwapWidthHeight()
    {
        ShapeBase sb = GetNode() as ShapeBase;
        if (sb == null) return false;
        if (!sb.IsInline) return false;
        return NodeFilter2.ehsv(GetNode()) != 0f;
    }
}
