internal sealed partial class PaddedItemLayout : OffsetSizeCalculatorBase {
    /// <summary>
    /// Reads three operands in order: the item code to pad, then the extra height, then the extra
    /// width. Reordering the reads would swap the padding.
    /// </summary>
    public PaddedItemLayout(OperandReader2 reader) : base(reader) {
        OperandReader operands = reader.Operands;
        itemCode = operands.ReadInteger();
        extraHeight = operands.ReadNumber();
        extraWidth = operands.ReadNumber();
    }
    protected override SelneNo.SizeF GetItemSize(int index, SizeContext context) {
        SelneNo.SizeF size = base.GetItemSize(index, context);
        // Only items whose code equals itemCode grow, by extraWidth and extraHeight.
        if (GetItemCodes()[index] == itemCode) {
            size.Width += extraWidth;
            size.Height += extraHeight;
        }
        return size;
    }
    protected override void ApplyItemSize(SizeContext context) {
        SelneNo.SizeF size = GetItemSize(GetCurrentItemIndex(), context);
        float width = size.Width;
        float height = size.Height;
        GetLayout().SetItemSize(width, height);
    }
}
