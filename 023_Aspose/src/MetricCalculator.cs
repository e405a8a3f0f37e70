/// <summary>
/// Extends <see cref="Measurer" /> to compute a metric for a cell of the given size.
/// </summary>
internal sealed class MetricCalculator : Measurer
{
  /// <summary>
  /// Computes the metric for a cell of the given size.
  /// </summary>
  /// <param name="width">
  /// The width of the cell.
  /// </param>
  /// <param name="height">
  /// The height of the cell.
  /// </param>
  /// <returns>
  /// The computed metric.
  /// </returns>
  public double Measure(int width, int height)
  {
    // The size is wrapped in a key, and the inherited lookup result is unboxed, so it must be a
    // boxed double or the cast throws.
    var key = new CellKey(width, height);
    return (double)(object)jziFd(key);
  }
}
