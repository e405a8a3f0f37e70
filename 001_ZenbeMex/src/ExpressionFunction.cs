/*
 * Holds three expression strings taken from a split pattern and evaluates them only when Measure
 * is called, each against the same measurer, then passes the three numbers to the supplied ternary
 * function. The getter and setter pairs let the strings be replaced after construction, and
 * Measure reads whatever values they hold at that time.
 */
using System;

internal sealed class ExpressionFunction : ExpressionBase2
{
    private readonly ITernaryFunction mFunction;
    private string mXExpression;
    private string mYExpression;
    private string mZExpression;
    internal ExpressionFunction(string[] arrPattern, ITernaryFunction function)
    {
        // Entry 0 of the pattern is ignored and entries 1 to 3 become X, Y and Z, so a pattern
        // with fewer than four entries is rejected before any field is set.
        if (arrPattern.Length < 4)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076790830), StringTable2.Lookup(-2076790849));
        }

        mXExpression = arrPattern[1];
        mYExpression = arrPattern[2];
        mZExpression = arrPattern[3];
        mFunction = function;
    }

    internal ExpressionFunction(string[] arrPattern, ITernaryFunction function, string label)
        : this(arrPattern, function)
    {
        SetLabel(label);
    }

    /// <summary>
    /// X, Y and Z are evaluated in that order and passed by position; results 2, 3 and 4 call
    /// Apply(2, 3, 4).
    /// </summary>
    public override double Measure(ITextMeasurer2 args)
    {
        double num = NumberParser.ParseOrEvaluate(XExpression(), args);
        double value = NumberParser.ParseOrEvaluate(YExpression(), args);
        double form = NumberParser.ParseOrEvaluate(ZExpression(), args);
        return mFunction.Apply(num, value, form);
    }
    internal string XExpression()
    {
        return mXExpression;
    }

    internal void XExpression(string value)
    {
        mXExpression = value;
    }

    internal string YExpression()
    {
        return mYExpression;
    }

    internal void YExpression(string value)
    {
        mYExpression = value;
    }

    internal string ZExpression()
    {
        return mZExpression;
    }

    internal void ZExpression(string value)
    {
        mZExpression = value;
    }
}
