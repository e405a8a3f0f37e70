/// <summary>
/// Turns a decoration set into a merge result: a lone TextSymbol002 gives the shared default, a
/// non-empty set made only of TextSymbol015 to TextSymbol018 gives a new DefaultValues, and
/// anything else, an empty set included, gives null. The per-border overload always returns null
/// with a zero margin.
/// </summary>
internal sealed class ElementSelector : FormulaEvaluatorBase
{
    internal ElementSelector() : base(StringTable.cgza(1247612072), false, DefaultValues.ajol) { }

    internal override PropertyValue Evaluate(DecorationSet c, int borderIndex, bool bIsVisible, bool top, out int textMargin)
    {
        textMargin = 0;
        return null;
    }

    protected override MergeResult Evaluate(DecorationSet c, bool flag)
    {
        MergeResult info;

        if (c.dkzk() == 1 && c[0].MatchesValue((Value2)Value2.TextSymbol002))
        {
            info = DefaultValues.ajol;
        }
        else if (c.dkzk() >= 1)
        {
            bool verify = true;
            // One unsupported value ends the scan, so TextSymbol002 next to other values fails
            // here.
            foreach (Value2 border in c)
            {
                if (!IsSupported(border))
                {
                    verify = false;
                    break;
                }
            }

            info = verify ? new DefaultValues(c) : null;
        }
        else
        {
            info = null;
        }

        return info;
    }

    private static bool IsSupported(Value2 border)
    {
        return border.MatchesAny(new Value2[] { Value2.TextSymbol015, Value2.TextSymbol016, Value2.TextSymbol017, Value2.TextSymbol018 });
    }
}
