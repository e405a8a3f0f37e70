/*
 * Builds a size for a text item from its right and bottom edges plus two offsets. It adds a
 * further width and height when the item's code equals a popped code, and applies that size to the
 * target.
 */
using SelneNo;

/// <summary>
/// Represents an operand whose measured size is adjusted by values taken from the operand stack.
/// </summary>
internal sealed partial class MeasuredOperand : ScaledOperation
{
    public MeasuredOperand(PostScriptContext context) : base(context)
    {
        // Five values are popped in this order, so the first pop sets heightOffset and the fifth
        // sets extraWidth.
        var operands = context.Operands;
        this.heightOffset = operands.PopFloat();
        this.widthOffset = operands.PopFloat();
        this.matchCode = operands.PopInt();
        this.extraHeight = operands.PopFloat();
        this.extraWidth = operands.PopFloat();
    }

    protected override SizeF MeasureItem(int itemIndex, BoundedText text)
    {
        var size = new SizeF(text.GetRight() + this.widthOffset, text.GetBottom() + this.heightOffset);
        // With right 10, bottom 5, widthOffset 2, heightOffset 1, extraWidth 4 and extraHeight 3,
        // a matching item measures 16 by 9 and any other 12 by 6.
        if (this.GetCodes()[itemIndex] == this.matchCode)
        {
            size.Width += this.extraWidth;
            size.Height += this.extraHeight;
        }
        return size;
    }

    protected override void ApplyMeasure(BoundedText text)
    {
        var size = this.MeasureItem(this.GetCurrentIndex(), text);
        var newWidth = size.Width;
        var newHeight = size.Height;
        this.GetTarget().SetSize(newWidth, newHeight);
    }


}
