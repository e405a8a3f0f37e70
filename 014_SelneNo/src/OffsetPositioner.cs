/*
 * Shifts glyph positions by a fixed offset, which is read from the operands after an integer mode.
 * MeasureSize returns the glyph's x and y plus offsetX and offsetY as a SizeF, and DrawAt moves
 * the text state to that same point.
 */
using SelneNo;

internal sealed partial class OffsetPositioner : FilterOperationBase
{
    public OffsetPositioner(OperationContext context) : base(context)
    {
        OperandList operands = context.Operands;

        SetMode(operands.ReadInteger());
        offsetX = operands.ReadNumber();
        offsetY = operands.ReadNumber();
    }

    protected override SizeF MeasureSize(int index, Glyph glyph)
    {
        Glyph glyphX = glyph;
        var x = glyphX.GetX();
        var xpos = x + offsetX;
        Glyph glyphY = glyph;
        var y = glyphY.GetY();
        var ypos = y + offsetY;

        return new SizeF(xpos, ypos);
    }

    protected override void DrawAt(Glyph glyph)
    {
        var state = GetTextState();
        Glyph glyphX = glyph;
        var x = glyphX.GetX();
        var xpos = x + offsetX;
        state.MoveTo(xpos, glyph.GetY() + offsetY);
    }
}
