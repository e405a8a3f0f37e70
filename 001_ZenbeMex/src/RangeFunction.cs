/*
 * An expression that turns two string references into numbers with NumberParser.ParseOrEvaluate
 * and the given measurer, then combines them with the supplied binary function. The setters can
 * replace either reference at any time before Measure runs.
 */
using System;

internal sealed class RangeFunction : ExpressionBase2
{
    private readonly IBinaryFunction _function;

    private string _leftReference;
    private string _rightReference;

    internal RangeFunction(string[] items, IBinaryFunction function)
    {
        // items[0] is never read. Only indexes 1 and 2 are stored, which is why three entries are
        // required.
        if (items.Length < 3)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076790833), StringTable2.Lookup(-2076790849));

        _leftReference = items[1];
        _rightReference = items[2];

        this._function = function;
    }

    internal RangeFunction(string[] items, IBinaryFunction function, string label)
        : this(items, function)
    {
        SetLabel(label);
    }

    public override double Measure(ITextMeasurer2 measurer)
    {
        double left = NumberParser.ParseOrEvaluate(GetLeftReference(), measurer);
        double right = NumberParser.ParseOrEvaluate(GetRightReference(), measurer);

        // Argument order matters: the left value goes first.
        return _function.Apply(left, right);
    }

    internal string GetLeftReference()
    {
        return _leftReference;
    }

    internal void SetLeftReference(string v)
    {
        _leftReference = v;
    }

    internal string GetRightReference()
    {
        return _rightReference;
    }

    internal void SetRightReference(string v)
    {
        _rightReference = v;
    }
}
