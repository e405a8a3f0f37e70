/// <summary>
/// Reads one operand and then two offsets from the source operands. It adds awwy and awwz to the
/// position's bjoe and bjog values, both when reporting a text offset and when moving there.
/// </summary>
internal class TextOperation : DrawOperationBase
{
    public TextOperation(OperationSource parameters) : base(parameters)
    {
        OperandList operands = parameters.Operands;
        avxj(operands.bijo());
        awwy = operands.bijn();
        awwz = operands.bijn();
    }

    protected override SelneNo.SizeF GetTextOffset(int index, PositionSource position) =>
        new SelneNo.SizeF(position.bjoe() + awwy, position.bjog() + awwz);

    protected override void MoveToTextOffset(PositionSource position)
    {
        avxm().xsv(
            position.bjoe() + awwy,
            position.bjog() + awwz);
    }
}
