/*
 * Keeps layout state for one shape: index, offset, margin, spacing, scale, an optional container,
 * visibility, a payload and the last computed bounds. The constructor sets spacing and margin to
 * 0.75, and scale starts at 1.0. FitHeight is the only method that changes the shape itself; it
 * resizes the shape's height and records the new bounds.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Tables;

internal sealed class ShapeFrame
{
    private readonly ShapeBase shape;
    private int index;
    private int offset;
    private double margin;
    private double spacing;
    private CompositeNode container;
    private bool isVisible;
    private byte[] payload;
    private Extent4 bounds;
    private double scale = 1.0;

    internal ShapeFrame(ShapeBase shape, int index, int offset)
    {
        this.shape = shape;
        SetIndex(index);
        SetOffset(offset);
        SetSpacing(0.75);
        SetMargin(0.75);
    }

    internal void FitHeight(double height)
    {
        // The target is the given height minus the margin minus a further 0.75. The target is used
        // if it is at least 12, or if the shape is already no taller than it; otherwise the height
        // is set to 12. With margin 0.75 and height 20, the target is 18.5 and is used. With
        // height 10, the target is 8.5: a 5-high shape grows to 8.5, but a 30-high shape drops to
        // 12.
        double test = height - GetMargin() - 0.75;
        GetShape().Height = test >= 12 || GetShape().Height <= test ? test : 12;
        // Bounds are rebuilt after the height change, so they reflect the new height together with
        // the current width.
        SetBounds(new Extent4(GetShape().Width, GetShape().Height));
    }

    internal ShapeBase GetShape()
    {
        return shape;
    }

    internal int GetIndex()
    {
        return index;
    }

    internal void SetIndex(int index)
    {
        this.index = index;
    }

    internal int GetOffset()
    {
        return offset;
    }

    internal void SetOffset(int offset)
    {
        this.offset = offset;
    }

    internal double GetMargin()
    {
        return margin;
    }

    internal void SetMargin(double margin)
    {
        this.margin = margin;
    }

    internal double GetSpacing()
    {
        return spacing;
    }

    internal void SetSpacing(double spacing)
    {
        this.spacing = spacing;
    }

    internal double GetScale()
    {
        return scale;
    }

    internal void SetScale(double scale)
    {
        this.scale = scale;
    }

    internal CompositeNode GetContainer()
    {
        return container;
    }

    internal void SetContainer(CompositeNode container)
    {
        this.container = container;
    }

    /// <summary>
    /// A container counts as present whenever one has been set, whatever it holds.
    /// </summary>
    internal bool HasContainer()
    {
        return GetContainer() != null;
    }

    internal bool GetIsVisible()
    {
        return isVisible;
    }

    internal void SetIsVisible(bool isVisible)
    {
        this.isVisible = isVisible;
    }

    internal byte[] GetPayload()
    {
        return payload;
    }

    internal void SetPayload(byte[] payload)
    {
        this.payload = payload;
    }

    internal Extent4 GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(Extent4 bounds)
    {
        this.bounds = bounds;
    }
}
