/// <summary>
/// Logical AND operator, chosen when the mode is ModeFlag2.And and given exactly two operands. It
/// returns a BooleanValue that is true only when both operands report IsEnabled; the second is not
/// asked when the first is false.
/// </summary>
internal sealed class BooleanAndOperator
    : BinaryOperatorBase2
{
    public BooleanAndOperator()
        : base()
    {
    }

    protected override FieldResult EvaluateOperands(ArgumentList2 param)
    {
        return new BooleanValue(param[0].IsEnabled() && param[1].IsEnabled());
    }

    protected override int MinOperands
    {
        get { return 2; }
    }

    protected override int MaxOperands
    {
        get { return 2; }
    }

    protected override bool MatchesOperator(ModeFlag2 mode)
    {
        return mode == ModeFlag2.And;
    }
}
