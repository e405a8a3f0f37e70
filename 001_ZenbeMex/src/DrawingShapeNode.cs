/*
 * Represents one positioned drawing shape in layout and writes it to a WriterVisitor. The
 * constructor copies the image bytes, the image's location and size, the wrap kind, the lock state
 * and the horizontal position. An inline shape is written at its own image location. Every other
 * wrap kind is written at the constructor's x and at the current vertical offset, which
 * SetVerticalOffset can change before writing. Child layout nodes are written between the shape's
 * opening call and writer.bndv().
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing;

//-----------------------------------------------------------------------------------

internal sealed class DrawingShapeNode : LayoutNode
{
    //-----------------------------------------------------------------------------------

    public DrawingShapeNode(PositionedShape shape, PropertyBag3 properties, float x, float y, string label = null)
        : base(properties)
    {
        SetVerticalOffset(y);
        // GetImageData is called once for the bytes and twice more for cmfb's location and size.
        imageBytes = shape.GetImageData().cmfa();
        location = shape.GetImageData().cmfb().Location;
        size = shape.GetImageData().cmfb().Size;
        // A WrapType entry in the property bag takes priority over the wrap type stored on the
        // shape.
        wrapKind = properties.Contains(CacheKey4.WrapType) ? (WrapKind2) properties[CacheKey4.WrapType] : shape.GetWrapType();
        this.label = label;
        isLocked = shape.IsLocked();
        left = x;
    }

    //-----------------------------------------------------------------------------------

    public float GetVerticalOffset()
    {
        return verticalOffset;
    }

    public void SetVerticalOffset(float offset)
    {
        verticalOffset = offset;
    }

    //-----------------------------------------------------------------------------------

    public ZenbeMex.Drawing.WrapType ResolveWrapType()
    {
        // BehindText and InFrontOfText both map to None here. The behind/in-front difference
        // reaches the writer only through the flag passed to bndm.
        switch (wrapKind)
        {
            case WrapKind2.Inline:
                return ZenbeMex.Drawing.WrapType.Inline;

            case WrapKind2.TopBottom:
                return ZenbeMex.Drawing.WrapType.TopBottom;

            case WrapKind2.BehindText:
                return ZenbeMex.Drawing.WrapType.None;

            case WrapKind2.InFrontOfText:
                return ZenbeMex.Drawing.WrapType.None;

            case WrapKind2.Square:
                return ZenbeMex.Drawing.WrapType.Square;

            default:
                // Any wrap kind not listed here throws, and WriteShape calls this first, so it
                // would fail before writing anything.
                throw new InvalidOperationException();
        }
    }

    //-----------------------------------------------------------------------------------

    public override void WriteShape(WriterVisitor writer)
    {
        afan()[CacheKey4.WrapType] = ResolveWrapType();

        PointF position = location;

        if (wrapKind != WrapKind2.Inline)
            position = new PointF(left, GetVerticalOffset());

        // A null image gives a TextBox, otherwise an Image. The lock string is passed only when
        // the shape is locked, and null is passed otherwise.
        writer.bndm(position, size, imageBytes == null ? ShapeType.TextBox : ShapeType.Image, imageBytes, wrapKind == WrapKind2.BehindText, afan(), label, isLocked ? StringTable.cgza(1246908446) : null);

        foreach (LayoutNode child in afal())
            child.WriteShape(writer);

        // Called after the children, so they end up nested inside this shape's output.
        writer.bndv();
    }

    public override void Accept(NodeVisitor4 visitor)
    {
        visitor.Visit(this);
    }

    //-----------------------------------------------------------------------------------

    private readonly byte[] imageBytes;
    private readonly SizeF size;
    private readonly WrapKind2 wrapKind;
    private readonly string label;
    private readonly bool isLocked;
    private readonly float left;

    private PointF location;
    private float verticalOffset;
}

//-----------------------------------------------------------------------------------
