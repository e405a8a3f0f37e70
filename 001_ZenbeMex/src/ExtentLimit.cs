/*
 * Pairs a styled shape with a bound and tests its left indent against it.
 */
using System;


internal sealed class ExtentLimit
{
  private readonly IShapeStyled source;
  private readonly float bound;

  public ExtentLimit(IShapeStyled source, float bound)
  {
    this.source = source;
    this.bound = bound;
  }

  public IShapeStyled Source() => this.source;

  public float Bound() => this.bound;

  public bool IsWithinBound()
  {
    // An infinite bound of either sign always passes; otherwise magnitudes are compared, so an
    // indent of -5 fits a bound of 5.
    return float.IsInfinity(this.Bound()) || Math.Abs(this.Source().GetLeftIndent()) <= Math.Abs(this.Bound());
  }
}
