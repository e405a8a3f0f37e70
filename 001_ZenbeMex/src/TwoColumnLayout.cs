/*
 * Splits the painter's bounds into two equal halves: top and bottom when stacked, otherwise left
 * and right.
 */
using System.Drawing;

internal sealed class TwoColumnLayout : ControlPainter
{
    private readonly ControlShape shape;

    public TwoColumnLayout(ZenbeMex.DocumentBase document, ControlShape shape) : base(document, shape)
    {
        this.shape = shape;
    }

    protected override void LayoutCells()
    {
        if (IsStackedVertically())
        {
            // Bounds from Top 10 to Bottom 50 split at 30, and both halves share that edge.
            float middle = (GetBounds().Top + GetBounds().Bottom) / 2f;
            SetCellBounds(CellPart.Top,
                RectangleF.FromLTRB(GetBounds().Left, GetBounds().Top, GetBounds().Right, middle));
            SetCellBounds(CellPart.Bottom,
                RectangleF.FromLTRB(GetBounds().Left, middle, GetBounds().Right, GetBounds().Bottom));
            return;
        }

        float center = (GetBounds().Left + GetBounds().Right) / 2f;
        SetCellBounds(CellPart.Left,
            RectangleF.FromLTRB(GetBounds().Left, GetBounds().Top, center, GetBounds().Bottom));
        SetCellBounds(CellPart.Right,
            RectangleF.FromLTRB(center, GetBounds().Top, GetBounds().Right, GetBounds().Bottom));
    }

    private bool IsStackedVertically()
    {
        // Auto orientation stacks when the shape is at least as tall as it is wide, so a square
        // shape splits into top and bottom.
        return shape.GetOrientation() == Orientation2.Vertical
            || (shape.GetOrientation() == Orientation2.Auto && shape.Height >= shape.Width);
    }
}
