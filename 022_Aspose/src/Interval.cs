/// <summary>
/// Represents a one-dimensional span given by a start and a signed span, plus a movable window
/// (current and length) and an offset (delta) used to clamp values. Contains tests against the
/// fixed start and span, widened by the engine threshold. Constrain shifts a value by delta and
/// pulls it inside the current window. The window starts equal to the span and changes only through
/// the setters.
/// </summary>
internal sealed class Interval : RangeBase, IRange2
{
  private double start;
  private double current;
  private double length;
  private double delta;
  private double span;

  public Interval(double start, double span)
  {
    this.start = start;
    this.span = span;
    this.current = start;
    this.length = span;
  }

  public double GetStart() => this.start;

  public double GetSpan() => this.span;

  public double GetCurrent() => this.current;

  public void SetCurrent(double value) => this.current = value;

  public double GetDelta() => this.delta;

  public void SetDelta(double value) => this.delta = value;

  public double GetLength() => this.length;

  public void SetLength(double value) => this.length = value;

  public bool Contains(double value)
  {
    // The second clause handles a negative span: start 10 with span -4 covers 6 to 10, and each
    // end is widened by Threshold.
    return value >= this.start - EngineSettings.Instance().Threshold() && value <= this.start + this.span + EngineSettings.Instance().Threshold() || value <= this.start + EngineSettings.Instance().Threshold() && value >= this.start + this.span - EngineSettings.Instance().Threshold();
  }

  public double Constrain(double value)
  {
    double num = value + this.delta;
    // Clamped values land just inside the window by Tolerance. With current 0, length 10 and delta
    // 2, input 9 becomes 11 and is clamped to 10 minus Tolerance. A value exactly on an edge is
    // kept because the comparisons are strict.
    if (this.length > 0.0)
    {
      if (num > this.current + this.length)
        num = this.current + this.length - EngineSettings.Instance().Tolerance();
      else if (num < this.current)
        num = this.current + EngineSettings.Instance().Tolerance();
    }
    else
    {
      // A zero or negative length takes this branch, where the window runs from current plus
      // length up to current.
      if (num < this.current + this.length)
        num = this.current + this.length + EngineSettings.Instance().Tolerance();
      if (num > this.current)
        num = this.current - EngineSettings.Instance().Tolerance();
    }
    return num;
  }
}
