/// <summary>
/// Converts and cleans arrays of control points: NaN or infinite coordinates become 0, and a null
/// array yields null rather than an empty one.
/// </summary>
internal static class FinitePointHelper
{
  /// <summary>
  /// Each element goes through the explicit PackedPoint-to-ControlPoint conversion, and the result
  /// array has the same length as the input.
  /// </summary>
  public static ControlPoint[] CastPoints(PackedPoint[] points)
  {
    ControlPoint[] result = (ControlPoint[]) null;
    if (points != null)
    {
      result = new ControlPoint[points.Length];
      for (int index = 0; index < points.Length; ++index)
        result[index] = (ControlPoint) points[index];
    }
    return result;
  }

  public static ControlPoint[] SanitizeAll(ControlPoint[] points)
  {
    ControlPoint[] result = (ControlPoint[]) null;
    if (points != null)
    {
      result = new ControlPoint[points.Length];
      for (int index = 0; index < points.Length; ++index)
        result[index] = FinitePointHelper.Sanitize(points[index]);
    }
    return result;
  }

  public static ControlPoint Sanitize(ControlPoint point)
  {
    // A point (NaN, 3.5) comes back as (0, 3.5), and the caller always receives a newly
    // constructed ControlPoint.
    point = FinitePointHelper.ReplaceNonFinite(point);
    return new ControlPoint(point.GetX(), point.GetY());
  }

  private static ControlPoint ReplaceNonFinite(ControlPoint point)
  {
    float x = float.IsNaN(point.GetX()) || float.IsInfinity(point.GetX()) ? 0.0f : point.GetX();
    float y = float.IsNaN(point.GetY()) || float.IsInfinity(point.GetY()) ? 0.0f : point.GetY();
    return new ControlPoint(x, y);
  }
}
