/// <summary>
/// Rule that matches one value or a pair of values.
/// </summary>
internal sealed class PairMatchRule : FormulaEvaluatorBase
{
    /// <summary>
    /// The default value given to the base is a pair of zero percents.
    /// </summary>
    internal PairMatchRule()
        : base(StringTable.Get(1247617954), false, new ValuePair(Value2.ZeroPercent, Value2.ZeroPercent))
    {
    }

    internal override PropertyValue Evaluate(DecorationSet points, int index, bool canControl, bool checkReflection, out int count)
    {
        // The count is the number of points consumed, which is 2 for a pair, 1 for a single value
        // or 0 when nothing matched.
        count = 0;

        // An index at or past the end returns null with a count of 0.
        if (index >= points.Count())
            return null;

        PropertyValue result = null;
        // The pair is tried first, and the second point is checked only when it exists. For
        // example, two Number points starting at index 0 give a count of 2 if CreateResult accepts
        // them.
        if (IsFirstValue(points[index]) && index + 1 < points.Count() && IsSecondValue(points[index + 1]))
        {
            result = CreateResult(new DecorationSet(new Value2[] { points[index], points[index + 1] }), canControl, checkReflection);
            if (result != null)
                count = 2;
        }

        // If CreateResult rejects the pair, or the second point does not qualify, the first point
        // is tried on its own.
        if (result == null && IsFirstValue(points[index]))
        {
            result = CreateResult(new DecorationSet(new Value2[] { points[index] }), canControl, checkReflection);
            if (result != null)
                count = 1;
        }

        return result;
    }

    internal override PropertyValue CreateDefaultResult(bool isCustom)
    {
        return new RuleEntry(GetRuleKind(), new ValuePair(Value2.TextSymbol005, Value2.TextSymbol005), isCustom);
    }

    protected override MergeResult Evaluate(DecorationSet points, bool checkReflection)
    {
        MergeResult result = null;

        // Only lists of one or two points can match; any other count returns null. A single point
        // is paired with TextSymbol046 as its second value.
        switch (points.Count())
        {
            case 1:
                if (IsFirstValue(points[0]))
                    result = new ValuePair(points[0], Value2.TextSymbol046);

                break;

            case 2:
                if (IsFirstValue(points[0]) && IsSecondValue(points[1]))
                    result = new ValuePair(points[0], points[1]);

                break;
        }

        return result;
    }

    private static bool IsFirstValue(Value2 point)
    {
        // The first value accepts numbers, percents, auto and three symbols. The second accepts a
        // different symbol set; only TextSymbol046 is valid in both positions.
        return point.GetKind() == ValueKind4.Number ||
               point.GetKind() == ValueKind4.Percent ||
               point.MatchesValue(Value2.TextSymbol044) ||
               point.MatchesValue(Value2.TextSymbol046) ||
               point.MatchesValue(Value2.TextSymbol045) ||
               point.GetKind() == ValueKind4.Auto;
    }

    private static bool IsSecondValue(Value2 point)
    {
        return point.GetKind() == ValueKind4.Number ||
               point.GetKind() == ValueKind4.Percent ||
               point.MatchesValue(Value2.TextSymbol027) ||
               point.MatchesValue(Value2.TextSymbol046) ||
               point.MatchesValue(Value2.TextSymbol028) ||
               point.GetKind() == ValueKind4.Auto;
    }
}
