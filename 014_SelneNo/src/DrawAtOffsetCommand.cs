internal sealed partial class DrawAtOffsetCommand : MeasuredOperation {
    public DrawAtOffsetCommand(OperationRecord record) : base(record) {
        OperandReader operands = record.Operands;
        // Operands must be read in this order: target index, then X offset, then Y offset.
        SetTarget(operands.ReadIndex());
        offsetX = operands.ReadFloat();
        offsetY = operands.ReadFloat();
    }
    protected override SelneNo.SizeF MeasureSize(int index, MeasureContext context) {
        // A context at (10, 5) with offsets (2, 3) yields (12, 8).
        return new SelneNo.SizeF(context.GetX() + offsetX, context.GetY() + offsetY);
    }
    /// <summary>
    /// Draws at the same shifted point that MeasureSize reports.
    /// </summary>
    protected override void Draw(MeasureContext context) { GetCanvas().DrawAt(context.GetX() + offsetX, context.GetY() + offsetY); }
}
