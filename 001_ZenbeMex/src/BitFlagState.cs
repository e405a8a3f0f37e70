/// <summary>
/// Computes a code from PositionOf(false). A result of zero or an odd result passes false to
/// BooleanCache.boby, and a nonzero even result passes true.
/// </summary>
internal sealed class BitFlagState : SequenceRuleBase
{
    public BitFlagState(FontMetrics2 lexer, ChildItem text, TableDataSet settings)
        : base(lexer, text, settings)
    {
    }

    public override int ComputeParityCode()
    {
        int imported = PositionOf(false);
        if (imported == 0) 
            return BooleanCache.boby(false);

        return BooleanCache.boby((imported & 1) == 0);
    }
}
