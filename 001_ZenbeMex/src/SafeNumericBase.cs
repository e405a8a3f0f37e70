/// <summary>
/// Configures a named format with fixed checks; ToFiniteDouble maps a double.MinValue width result
/// to 0, so callers get 0 instead of that value.
/// </summary>
internal abstract class SafeNumericBase : NamedFormat
{
  protected SafeNumericBase(string name)
    : base(name, false, Value2.ZeroNumber, ArrayBuilder.Create(new IFlagChecker[3]
    {
      (IFlagChecker) ArrayBuilder.Create(Value2.TextSymbol009),
      ArrayBuilder.SecondaryCheck,
      ArrayBuilder.PrimaryCheck
    }))
  {
  }

  internal static double ToFiniteDouble(MergeResult result)
  {
    double value = BorderHelper2.GetWidthOrMin(result);
    if (MathUtil.AreEqual(value, double.MinValue))
      value = new double();
    return value;
  }
}
