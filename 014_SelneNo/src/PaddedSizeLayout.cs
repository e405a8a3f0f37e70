/*
 * Reads five operands in stream order and uses them to size glyphs. The width grows by the second
 * value read and the height by the first. The two trailing corrections are added only when the
 * glyph's flag equals the stored flag. ApplyItemSize translates the current matrix by the
 * resulting size.
 */
using SelneNo;

internal sealed partial class PaddedSizeLayout : ItemLayoutBase
{
    public PaddedSizeLayout(OperationContext record) : base(record) 
    {
        // These reads must stay in this order because each one consumes the next operand from the
        // record.
        var reader = record.Operands;
        this.matrixPart1 = reader.ReadSingle();
        this.matrixPart2 = reader.ReadSingle();
        this.flags = reader.ReadInt32();
        this.yCorrection = reader.ReadSingle();
        this.xCorrection = reader.ReadSingle();
    }

    protected override SizeF ComputeItemSize(int index, Glyph record)
    {
        SizeF correction = new SizeF(record.GetWidth() + this.matrixPart2, record.GetHeight() + this.matrixPart1);

        if (this.GetFlags()[index] == this.flags)
        {
            correction.Width += this.xCorrection;
            correction.Height += this.yCorrection;
        }
        return correction;
    }

    protected override void ApplyItemSize(Glyph record)
    {
        // The current flag index chooses whether the corrections apply.
        SizeF correction = this.ComputeItemSize(this.GetCurrentFlagIndex(), record);
        float width = correction.Width;
        float height = correction.Height;
        this.GetCurrentMatrix().Translate(width, height);
    }
}
