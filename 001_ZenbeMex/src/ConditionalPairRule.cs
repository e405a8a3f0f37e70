/// <summary>
/// Pops two values from the decode state and pushes BigNumber.dazw when dbaa() is true for both,
/// otherwise BigNumber.dazv; both values are popped in every case.
/// </summary>
internal sealed class ConditionalPairRule : ApplierBase
{
    public ConditionalPairRule() { }

    public static readonly ConditionalPairRule Instance = new ConditionalPairRule();

    public override void Evaluate(DecodeState state)
    {
        BigNumber first = state.PopValue();
        BigNumber second = state.PopValue();
        if (second.dbaa() && first.dbaa())
            state.PushValue(BigNumber.dazw);
        else
            state.PushValue(BigNumber.dazv);
    }
}
