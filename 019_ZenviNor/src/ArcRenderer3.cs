/*
 * Turns an arc record's centre, radius and two angles into a bounding square and an end point,
 * then passes the arc to the clip region when the context has one, or to the subclass's DrawArc
 * otherwise.
 */
using System;

#nullable disable
internal abstract class ArcRenderer3 : ForwardingVisitorBase
{
  protected abstract void DrawArc(IntRectangle bounds, Offset2D endPoint, float startAngle, float sweepAngle, DeviceContext context);

  public override void ProcessNode(FileCacheKey node, DeviceContext context)
  {
    SampledValueRecord record = (SampledValueRecord) node;
    // With no pen set, nothing is drawn.
    if (context.GetPen() == null)
      return;
    int diameter;
    // The bounds are a square of side twice the radius around the centre: centre (50, 40) with
    // radius 10 gives (40, 30, 20, 20).
    IntRectangle bounds = new IntRectangle((int) (record.SampleSource().cbby() - (long) record.SampleId()), (int) (record.SampleSource().cbca() - (long) record.SampleId()), diameter = (int) record.SampleId() * 2, diameter);
    float sweepAngle = record.SampleX();
    float startAngle = record.SampleY();
    float num1 = sweepAngle + startAngle;
    float num2 = 360f - num1;
    // Example: with SampleX 30 and SampleY 60, num2 is 270, so the end point is (50 - 10, 40 + 0)
    // = (40, 40).
    float num3 = (float) ((double) record.SampleSource().cbby() + (double) record.SampleId() * Math.Sin((double) (num2 / 180f) * Math.PI));
    float num4 = (float) ((double) record.SampleSource().cbca() + (double) record.SampleId() * Math.Cos((double) (num2 / 180f) * Math.PI));
    Offset2D point = new Offset2D(num3, num4);
    if (context.HasClipRegion())
    {
      context.GetClipRegion().ehpz((FloatRect) bounds, num2, startAngle);
    }
    else
    {
      double num5 = (double) startAngle;
      this.DrawArc(bounds, point, num2, (float) num5, context);
    }
  }

  /// <summary>
  /// The node is claimed only when no clip region is set.
  /// </summary>
  internal override bool TryProcess(FileCacheKey node, DeviceContext context) => !context.HasClipRegion();
}
