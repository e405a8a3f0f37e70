/// <summary>
/// Mutable value type: changes made through a setter affect only that copy.
/// </summary>
internal struct Point2D
{
  private double _x,
  _y;

  /// <summary>
  /// Initializes a new instance of the <see cref="Point2D"/> struct.
  /// </summary>
  /// <param name="y">The y.</param>
  /// <param name="x">The x.</param>
  internal Point2D(double y, double x)
    : this()
  {
    // this() must run first so both fields are assigned before the setters are called. The
    // arguments come as y, then x.
    this.Y(y);
    this.X(x);
  }

  /// <summary>
  /// Gets the x value.
  /// </summary>
  internal double X()
  {
    return _x;
  }

  /// <summary>
  /// Sets the x value.
  /// </summary>
  /// <param name="value">The value.</param>
  internal void X(double value)
  {
    _x = value;
  }

  /// <summary>
  /// Gets the y value.
  /// </summary>
  internal double Y()
  {
    return _y;
  }

  /// <summary>
  /// Sets the y value.
  /// </summary>
  /// <param name="value">The value.</param>
  internal void Y(double value)
  {
    _y = value;
  }
}
