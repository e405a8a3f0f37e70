/*
 * Mutable holder for a double array, stored and returned by reference without copying.
 */
#nullable disable

internal sealed class ValueBuffer
{
  private double[] values;

  public double[] GetValues() => this.values;

  public void SetValues(double[] value) => this.values = value;
}
