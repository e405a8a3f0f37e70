/*
 * Reads an identifier and an X/Y offset from its operands. It then measures and places items at
 * the context's width and height shifted by those offsets.
 */
using SelneNo;

internal sealed class LayoutOperation : LayoutOperationBase
{
    private float _offsetX;
    private float _offsetY;

    public LayoutOperation(OperandReader2 reader) : base(reader)
    {
        // Operands are read in a fixed order: the integer identifier, then the X offset, then the
        // Y offset.
        OperandReader operands = reader.Operands;
        SetIdentifier(operands.ReadInteger());
        _offsetX = operands.ReadSingle();
        _offsetY = operands.ReadSingle();
    }

    protected override SizeF MeasureItem(int index, SizeContext context)
    {
        // A width of 100 with an X offset of 5 measures 105.
        return new SizeF(context.GetWidth() + _offsetX, context.GetHeight() + _offsetY);
    }

    protected override void ArrangeItem(SizeContext context)
    {
        Canvas canvas = GetCanvas();
        canvas.MoveTo(context.GetWidth() + _offsetX, context.GetHeight() + _offsetY);
    }
}
