/*
 * Measures an item as aocs() and aocu() plus width and height offsets read from the style's
 * operands. Items whose uvv() entry equals targetIndex get a further extra width and height.
 * ArrangeContent applies the measured size of item uwa().
 */
using SelneNo;

internal sealed partial class PaddedSizeLayout : lif
{
    public PaddedSizeLayout(TextStyle style)
        : base(style)
    {
        dux operands = style.Operands;
        this.baseHeightOffset = operands.aona();
        this.baseWidthOffset = operands.aona();
        this.targetIndex = operands.aomx();
        this.extraHeight = operands.aona();
        this.extraWidth = operands.aona();
        return;
    }

    protected override SizeF MeasureItem(int index, TextOptions options)
    {
        // For example, aocs() 10 and baseWidthOffset 2 give width 12, with extraWidth added on top
        // for the target item.
        SizeF sizeF = new SizeF(options.aocs() + this.baseWidthOffset, options.aocu() + this.baseHeightOffset);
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
