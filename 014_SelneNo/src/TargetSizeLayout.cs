/*
 * Takes the base measurement of an item and adds extraWidth and extraHeight only for items whose
 * uvv() entry equals targetIndex; all three values are read from the style's operands.
 * ArrangeContent applies the measured size of item uwa().
 */
using SelneNo;

internal sealed partial class TargetSizeLayout : lif
{
    public TargetSizeLayout(TextStyle style)
        : base(style)
    {
        dux operands = style.Operands;
        this.targetIndex = operands.aomx();
        this.extraHeight = operands.aona();
        this.extraWidth = operands.aona();
        return;
    }

    protected override SizeF MeasureItem(int index, TextOptions options)
    {
        SizeF sizeF = base.MeasureItem(index, options);
        bool flag = this.uvv()[index] == this.targetIndex;
        if (flag)
        {
            sizeF.Width += this.extraWidth;
            sizeF.Height += this.extraHeight;
        }
        SizeF result = sizeF;
        return result;
    }

    protected override void ArrangeContent(TextOptions options)
    {
        SizeF sizeF = this.MeasureItem(this.uwa(), options);
        float width = sizeF.Width;
        float height = sizeF.Height;
        this.uvz().cguc(width, height);
    }
}
