/*
 * Measures glyphs with the base sizes, adding extraWidth and extraHeight to any glyph whose
 * character equals targetCharacter; ApplySize resizes the target to that measured size.
 */
using SelneNo;

internal sealed partial class SizeExpandingLayout : ItemLayoutBase
{
    public SizeExpandingLayout(OperationContext context):base(context)
    {
        OperandList operands=context.Operands;
        // Pops the character, then height, then width, so their order on the operand list matters.
        targetCharacter=operands.PopInt();
        extraHeight=operands.PopFloat();
        extraWidth=operands.PopFloat();
    }
    protected override SizeF MeasureSize(int index,Glyph glyph)
    {
        SizeF size=base.MeasureSize(index, glyph);
        if(this.GetCharacters()[index]==targetCharacter)
        {
            size.Width+=extraWidth;size.Height+=extraHeight;
        }
        return size;
    }
    protected override void ApplySize(Glyph glyph)
    {
        SizeF size=this.MeasureSize(this.GetCurrentIndex(), glyph);
        float width=size.Width;float height=size.Height;
        this.GetTarget().Resize(width,height);
    }
}
