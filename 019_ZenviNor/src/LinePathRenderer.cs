using System;
using System.Collections.Generic;

/// <summary>
/// Places a symbol at the start point of a line.
/// </summary>
internal sealed class LinePathRenderer : SymbolBuilderBase
{
  protected override void RenderGeometry(
    Offset2D[] points,
    float x,
    float y,
    List<Transform2> paths,
    float scaleCoeff,
    float textAngle,
    float difference,
    bool horizontalText,
    float arrowRenderSize)
  {
    // Needs at least one transform and two points, or indexing throws.
    Transform2 transform = paths[0];
    Offset2D pt1 = points[0];
    Offset2D pt2 = points[1];
    // With horizontal text the given angle is discarded and replaced by the line's own direction,
    // in degrees; for example a segment from (0,0) to (1,1) gives 45.
    if (horizontalText)
    {
      float num1 = pt2.GetX() - pt1.GetX();
      float num2 = pt2.GetY() - pt1.GetY();
      textAngle = (float) (Math.Atan2((double) num2, (double) num1) * 180.0 / Math.PI);
    }
    // Order matters: translate to the start point, rotate, scale uniformly by the arrow size, then
    // apply the x,y offset in the rotated, scaled frame.
    transform.ayog((double) pt1.GetX(), (double) pt1.GetY());
    transform.ayoi((double) textAngle);
    transform.ayof((double) arrowRenderSize, (double) arrowRenderSize);
    transform.ayog((double) x, (double) y);
  }

  /// <summary>
  /// Gets the symbol's path from the resource strings.
  /// </summary>
  /// <returns>The symbol's path.</returns>
  protected override string ReferenceKey()
  {
    return ResourceStrings2.GetString(-922767863);
  }
}
