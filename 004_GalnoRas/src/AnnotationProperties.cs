/*
 * Stores one annotation's visual settings: its bounds, an arrow mode and five nullable style
 * values, each behind a plain get and set pair. Setters store the value as given, with no range
 * check, and getters return it unchanged, so a nullable value stays null until a caller sets one.
 */
using GalnoRas.Annotation.Models;

internal sealed class AnnotationProperties
{
  private Rectangle bounds;
  private ArrowMode appearance;
  private double? opacity;
  private int? strokeWidth;
  private int? layer;
  private PenStyle? lineStyle;
  /// <summary>
  /// Kept apart from opacity; nothing here keeps the two values in step.
  /// </summary>
  private byte? transparency;

  internal Rectangle GetBounds()
  {
    return bounds;
  }
  internal void SetBounds(Rectangle value)
  {
    bounds = value;
  }
  internal ArrowMode GetAppearance()
  {
    return appearance;
  }
  internal void SetAppearance(ArrowMode value)
  {
    appearance = value;
  }
  internal double? GetOpacity()
  {
    return opacity;
  }
  internal void SetOpacity(double? value)
  {
    opacity = value;
  }
  internal int? GetStrokeWidth()
  {
    return strokeWidth;
  }
  internal void SetStrokeWidth(int? value)
  {
    strokeWidth = value;
  }
  internal int? GetLayer()
  {
    return layer;
  }
  internal void SetLayer(int? value)
  {
    layer = value;
  }
  internal PenStyle? GetLineStyle()
  {
    return lineStyle;
  }
  internal void SetLineStyle(PenStyle? value)
  {
    lineStyle = value;
  }
  internal byte? GetTransparency()
  {
    return transparency;
  }
  internal void SetTransparency(byte? value)
  {
    transparency = value;
  }
}
