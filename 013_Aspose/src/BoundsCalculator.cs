/// <summary>
/// Computes the rectangle that spans every entry point of a TableRecord by uniting zero-size
/// rectangles placed at each point. An empty table returns BoundsResult.hyx() instead.
/// </summary>
internal sealed class BoundsCalculator : BoundsCalculatorBase
{
    public BoundsCalculator() { }

    internal override BoundsResult ComputeBounds(StateBase state, Aspose.Drawing.Graphics graphics, DeviceContext context)
    {
        TableRecord table = (TableRecord)state;

        if (table.Entries().Length != 0)
        {
            // The union is seeded with the first point, because starting from an empty rectangle
            // would also pull (0,0) into the bounds.
            Aspose.Drawing.Rectangle bounds = new Aspose.Drawing.Rectangle(table.Entries()[0].kij(), default(Aspose.Drawing.Size));
            for (int index = 0; index < table.Entries().Length; index++)
            {
                bounds = Aspose.Drawing.Rectangle.Union(bounds, new Aspose.Drawing.Rectangle(table.Entries()[index].kij(), default(Aspose.Drawing.Size)));
            }
            return new BoundsResult(bounds);
        }

        return BoundsResult.hyx();
    }
}
