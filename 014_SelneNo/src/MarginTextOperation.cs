internal sealed partial class MarginTextOperation : TextOperatorBase
{
    /// <summary>
    /// The string must be on top of the operand stack, with the two offsets below it; offsetX is
    /// popped first.
    /// </summary>
    public MarginTextOperation(PostScriptContext oper)
        : base(oper)
    {
        ObjectStack operands = oper.Operands;
        this.SetText(operands.PopString());
        offsetX = operands.amvx();
        offsetY = operands.amvx();
    }

    /// <summary>
    /// Measuring and layout both add the offsets to the text's right and bottom edges.
    /// </summary>
    protected override SelneNo.SizeF MeasureText(int i, BoundedText state)
    {
        return new SelneNo.SizeF(state.GetRight() + offsetX, state.GetBottom() + offsetY);
    }

    protected override void LayoutText(BoundedText state)
    {
        GetPsState().Translate(state.GetRight() + offsetX, state.GetBottom() + offsetY);
    }
}
