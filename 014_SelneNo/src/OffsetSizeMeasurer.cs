/*
 * Measures layout items as the base class does, but enlarges one item, chosen by id, by fixed
 * width and height amounts read from the operation's operands. ApplySize measures the current item
 * and sets the layout target to that size.
 */
using SelneNo;

internal sealed class OffsetSizeMeasurer : SizeMeasurerBase
{
    private readonly int targetIndex;

    private readonly float extraWidth;

    private readonly float extraHeight;

    public OffsetSizeMeasurer(OperationSource source) : base(source)
    {
        OperandList operands = source.Operands;
        // Operands are read in order: target id, then extra height, then extra width.
        targetIndex = operands.ReadInt32();
        extraHeight = operands.ReadSingle();
        extraWidth = operands.ReadSingle();
    }

    protected override SizeF MeasureItem(int index, PositionSource position)
    {
        SizeF size = base.MeasureItem(index, position);
        if (GetItemIds()[index] == targetIndex)
        {
            size.Width += extraWidth;
            size.Height += extraHeight;
        }

        return size;
    }

    protected override void ApplySize(PositionSource position)
    {
        SizeF size = MeasureItem(GetCurrentIndex(), position);
        float width = size.Width;
        float height = size.Height;
        GetLayoutTarget().SetSize(width, height);
    }
}
