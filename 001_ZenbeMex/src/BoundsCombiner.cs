/*
 * Aligner that answers AlignRectangle with the base class's AlignVertically for the same bounds
 * and container.
 */
using System.Drawing;

internal sealed class BoundsCombiner : RectangleAligner2
{
    public BoundsCombiner() { }

    public override RectangleF AlignRectangle(RectangleF bounds, RectangleF container)
    {
        return RectangleAligner2.AlignVertically(bounds, container);
    }
}
