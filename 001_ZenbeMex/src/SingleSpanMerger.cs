/// <summary>
/// Merges a list of values into one NodeWrapper2: a lone TextSymbol002 value maps to the shared
/// instance, and otherwise the values are kept only if every kind is supported.
/// </summary>
internal sealed class SingleSpanMerger : FormulaEvaluatorBase
{
    internal SingleSpanMerger()
        : base(StringTable.cgza(1247207764), true, NodeWrapper2.Instance)
    {
    }
    protected override MergeResult Evaluate(DecorationSet values, bool option)
    {
        MergeResult result;
        if (values.dkzk() == 1 && values[0].MatchesValue(Value2.TextSymbol002))
        {
            result = NodeWrapper2.Instance;
        }
        else if (values.dkzk() >= 1)
        {
            bool allSupported = true;
            DecorationSet filtered = new DecorationSet();
            foreach (Value2 value in values)
            {
                // Any kind other than eieg, eieh, eiei or eiek makes the whole result null; eiek
                // values are accepted but left out, so [eieg, eiek] gives a wrapper holding only
                // the eieg value.
                if (value.GetKind() != ValueKind4.eieg && value.GetKind() != ValueKind4.eieh && value.GetKind() != ValueKind4.eiei && value.GetKind() != ValueKind4.eiek)
                {
                    allSupported = false;
                    break;
                }

                if (value.GetKind() != ValueKind4.eiek)
                {
                    filtered.dkzk(value);
                }
            }

            result = allSupported ? new NodeWrapper2(filtered) : null;
        }
        else
        {
            // An empty list gives null.
            result = null;
        }

        return result;
    }
    internal override PropertyValue Evaluate(DecorationSet values, int index, bool first, bool second, out int consumed)
    {
        consumed = 0;
        return null;
    }
}
