/*
 * Adjusts character widths for a text-showing operation: extra X and Y amounts are added to the
 * advance of one chosen character code, and the current point moves by the adjusted size.
 */
using SelneNo;

internal sealed class OperandSizeAdjuster : ScaledOperation
{
    public OperandSizeAdjuster(PostScriptContext context) : base(context)
    {
        ObjectStack operands = context.Operands;
        // The stack is popped top first, so the integer must have been pushed last, after the X
        // value and then the Y value.
        count = operands.PopInteger();
        scaleY = operands.PopFloat();
        scaleX = operands.PopFloat();
    }

    protected override SizeF GetAdjustedSize(int index, BoundedText text)
    {
        SizeF size = base.GetAdjustedSize(index, text);
        if (GetCharacterCodes()[index] == count)
        {
            size.Width += scaleX;
            size.Height += scaleY;
        }
        return size;
    }

    protected override void ApplyAdjustedSize(BoundedText text)
    {
        SizeF size = GetAdjustedSize(GetCurrentIndex(), text);
        float width = size.Width;
        float height = size.Height;
        GetCurrentPoint().Translate(width, height);
    }
}
