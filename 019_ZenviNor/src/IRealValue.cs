/*
 * Holds a double value; the setter also returns a double to its caller.
 */
#nullable disable
internal interface IRealValue
{
  double GetValue();

  double SetValue(double value);
}
