/// <summary>
/// Rule set whose default result is TextSymbol014. The length-based Evaluate always returns null
/// with a zero residual, and the flag overload wraps the given decorations unchanged. The geometry
/// overload maps a lone TextSymbol014 to TextSymbol002 when the geometry is closed, and otherwise
/// passes a closed result through unchanged. For open geometry it always answers TextSymbol014.
/// </summary>
internal sealed class DefaultRuleSet : FormulaEvaluatorBase
{
    internal DefaultRuleSet() : base(
        StringTable.cgza(1247103946), false,
        new MergeResult(new DecorationSet(new Value2[] { Value2.TextSymbol014 })))
    {
    }


    internal override PropertyValue Evaluate(
        DecorationSet decorations, int length,
        bool ignoreParens, bool ignoreCommas, out int lenResidual)
    {
        lenResidual = 0;
        return null;
    }


    protected override MergeResult Evaluate(DecorationSet decorations, bool flag)
    {
        return new MergeResult(decorations);
    }


    protected override MergeResult Evaluate(MergeResult result, ConnectorGeometry geometry)
    {
        if (geometry.IsClosed())
        {
            return result.cssb() == 1 && result[0].MatchesValue(Value2.TextSymbol014)
                ? new MergeResult(new DecorationSet(new Value2[] { Value2.TextSymbol002 }))
                : result;
        }

        return new MergeResult(new DecorationSet(new Value2[] { Value2.TextSymbol014 }));
    }

}
