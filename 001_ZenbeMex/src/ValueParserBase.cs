/// <summary>
/// Base for named formats built with a zero default value and two combined flag checkers.
/// ComputeValue returns the sole argument's line width when exactly one argument is given and that
/// width is not the double.MinValue marker; otherwise it returns 0.
/// </summary>
internal abstract class ValueParserBase : NamedFormat
{
    protected ValueParserBase(string name)
        : base(name, false, Value2.ZeroNumber, ArrayBuilder.Combine(new IFlagChecker[] { ArrayBuilder.FirstChecker, ArrayBuilder.SecondChecker }))
    {
    }

    internal static double ComputeValue(MergeResult mergeResult)
    {
        double result = 0;
        if (mergeResult.GetArgumentCount() == 1)
            TryGetValue(mergeResult.GetFirstArgument(), out result);

        return result;
    }

    protected static bool TryGetValue(Value2 value, out double result)
    {
        double width = BorderHelper2.GetLineWidth(value);
        if (!MathUtil.AreEqual(width, double.MinValue))
        {
            result = width;
            return true;
        }
        else
        {
            result = 0;
            return false;
        }
    }
}
