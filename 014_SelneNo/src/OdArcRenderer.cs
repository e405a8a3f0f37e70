using System;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

/// <summary>
/// Arc drawer.
/// </summary>
internal sealed class OdArcRenderer : OdObjectVisitor
{

 /// <summary>
 /// Initializes a new instance of the OdArcRenderer class.
 /// </summary>
 public OdArcRenderer()
 {
 }

 /// <summary>
 /// Draws the specified OD object.
 /// </summary>
 /// <param name="context">The rasterization context.</param>
 /// <param name="odObject">The od object.</param>
 protected override void WriteContent(OdRasterizationContext context, OdObject odObject) 
 {
	// Objects that are not arcs are ignored without any error.
	OdArc arc = odObject as OdArc;
	if (arc == null)
		return;

	SelneNo.Rectangle bounds;
	bounds = new SelneNo.Rectangle();
	// The bounding box runs from Point1 to Point2, each rounded to whole pixels; for example (1.4,
	// 2.6) to (10.5, 8.2) gives a rectangle from (1, 3) to (10, 8). Math.Round uses banker's
	// rounding, so 10.5 rounds to 10.
	bounds.Location = Point.Round(arc.Point1);
	bounds.Right = (int)Math.Round(arc.Point2.X);
	bounds.Bottom = (int)Math.Round(arc.Point2.Y);
	SelneNo.Rectangle rectangle = bounds;
	// The arc direction is set before the arc is added, so the arc is traced with this arc's
	// direction.
	context.GetRasterizer().cztk().upd(arc.ClockWise ? ArcDirection3.Clockwise : ArcDirection3.CounterClockwise);
	// Point3 and Point4 are passed as the start and end references on the ellipse within the
	// bounds.
	context.GetRasterizer().apir(rectangle, arc.Point3, arc.Point4);
	context.GetRasterizer().czum(
	arc.Point4);
 }
}
