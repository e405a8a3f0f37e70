/*
 * Supplies available line widths: the width minus both indents, with the first GetMeasure call
 * returning the first-line value and every later call returning the plain value.
 */
#nullable disable
internal sealed class ValueSequence : IMeasurable
{
  private readonly double firstValue;
  private readonly double lastValue;
  private bool isFirst = true;

  public ValueSequence(IMetricsSource metrics, double width)
  {
    this.lastValue = width - metrics.GetLeftIndent() - metrics.GetRightIndent();
    // Example: width 500, left 20, right 30 give lastValue 450. A first-line indent of 15 gives
    // 435, while any negative one gives 450 + 20 = 470 whatever its size.
    if (metrics.GetFirstLineIndent() >= 0.0)
      this.firstValue = this.lastValue - metrics.GetFirstLineIndent();
    else
      this.firstValue = this.lastValue + metrics.GetLeftIndent();
  }

  public double GetMeasure()
  {
    if (this.isFirst)
    {
      this.isFirst = false;
      return this.GetFirstValue();
    }
    return this.GetLastValue();
  }

  public double GetFirstValue() => this.firstValue;

  public double GetLastValue() => this.lastValue;
}
