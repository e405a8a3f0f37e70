/// <summary>
/// Named format "EQ" with a numeric zero default, a none checker, then a numeric checker.
/// </summary>
internal sealed class StandardLayoutOption : NamedFormat
{
    internal StandardLayoutOption() : base("EQ", false, Value2.ZeroNumber, ArrayBuilder.Create(new IFlagChecker[] { ArrayBuilder.NoneChecker, ArrayBuilder.NumericChecker }))
    {
    }
}
