/*
 * Lays out a shape as a leaf item of an office math layout. It draws the shape's renderer output,
 * sizes itself to the shape and refuses children.
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing;
using ZenbeMex.Rendering;

internal sealed class ShapeRenderLayout : LayoutItem2
{
    private readonly Shape shape;

    internal ShapeRenderLayout(MathContext context, ZenbeMex.Math.OfficeMath officeMath, FontProperties font, Shape shape)
        : base(context, officeMath, font, false)
    {
        this.shape = shape;
    }

    internal override void RejectChild(LayoutItem2 child)
    {
        throw new NotSupportedException(StringTable2.Lookup(-2076761945));
    }

    internal override bool AllowsChildren()
    {
        return false;
    }

    protected override void LayoutShapeContent()
    {
        ShapeRenderer renderer = shape.GetShapeRenderer();
        GetContent().Add((Drawable)renderer.GetDrawable());
        SetBounds(new RectangleF(new PointF(0f, 0f), shape.GetSize()));
        baseline = (float)shape.Height - GetDescent();
        // The second call moves the item back by whatever amount the first call reports.
        float shift = LayoutAdjuster.ShiftVertically(this, GetFont().GetAxisHeight());
        LayoutAdjuster.ShiftVertically(this, -shift);
        // Boxing and padding are applied after the vertical shifts, to the already positioned
        // content.
        if (IsBoxed())
        {
            LayoutAdjuster.ApplyBox(this);
            LayoutAdjuster.ApplyPadding(this, GetContext().GetPadding());
        }
        // Cleared last, so the item is marked laid out only once every step has run.
        needsLayout = false;
    }
}
