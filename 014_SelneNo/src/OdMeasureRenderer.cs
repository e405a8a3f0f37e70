/*
 * Draws an OpenDocument measure shape. It draws the main line between Point1 and Point2 with start
 * and end markers, plus two guide lines at right angles to that line. It also sets the rotation
 * and translation on the rasterizer's oqi() object. The first override only disables the context.
 * The second override computes the geometry, draws every line, re-enables the context and then
 * calls the base implementation.
 */
#pragma warning disable
using System;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

sealed class OdMeasureRenderer : OdStyledObjectPainter
	{
	protected override void __n7c84c1449d2fc3be94efab4f(VectorRasterizationContext context, OdObject element)
		{
		context.SetEnabled(false);
		}

	protected override void __n4808c779c6bbca1812459ae2(VectorRasterizationContext context, OdObject element)
		{
		OdMeasure odMeasure = element as OdMeasure;
		if (odMeasure == null)
			{
			return;
			}
		// The angle from Point3 to Point4 is turned into 90 minus that value.
		float textAngle = 90f - OdShapeHelper.ComputeAngle(odMeasure.Point3, odMeasure.Point4);
		PointF textOrigin = odMeasure.Point1;
		// Any textAngle between 0 and 225 is turned by 180 and anchored at Point2 instead of
		// Point1. For example, 30 becomes 210.
		if (textAngle > 0f && textAngle - 90f < 135f)
			{
			textAngle += 180f;
			textOrigin = odMeasure.Point2;
			}
		context.GetRasterizer().oqi().RotateAngle = textAngle;
		// RotateAngle takes degrees; the value is converted to radians only for the sine and
		// cosine below.
		textAngle *= (float)Math.PI / 180f;
		// The origin is shifted by twice the font height at right angles to textAngle. At angle 0,
		// for example, only Y moves, by minus two font heights.
		context.GetRasterizer().oqi().TranslateX = textOrigin.X + odMeasure.Style.Font.Height * 2f * (float)Math.Sin(textAngle);
		context.GetRasterizer().oqi().TranslateY = textOrigin.Y - odMeasure.Style.Font.Height * 2f * (float)Math.Cos(textAngle);
		// A MeasureLineDistance of zero falls back to a fixed default.
		float lineDistance = ((odMeasure.Style.MeasureLineDistance != 0f) ? odMeasure.Style.MeasureLineDistance : 51.22f);
		float distance = OdShapeHelper.ComputeDistance(odMeasure.Point1, odMeasure.Point2);
		float lineAngle = 180f - OdShapeHelper.ComputeAngle(odMeasure.Point1, odMeasure.Point2);
		SizeF textSize = context.GetSize();
		// When the measured distance is shorter than the context width, the line is extended past
		// Point1 by that width plus 20 and past Point2 by 25. The markers are drawn turned 180
		// from their placement in the long case.
		if (distance < textSize.Width)
			{
			textSize = context.GetSize();
			float textOffset = textSize.Width + 20f;
			float markerOffset = 25f;
			float lineRadians = lineAngle * ((float)Math.PI / 180f);
			float sin = (float)Math.Sin(lineRadians);
			float cos = (float)Math.Cos(lineRadians);
			PointF point = odMeasure.Point1;
			float startX = point.X - textOffset * sin;
			point = odMeasure.Point1;
			float startY = point.Y + textOffset * cos;
			point = odMeasure.Point2;
			float endX = point.X + markerOffset * sin;
			point = odMeasure.Point2;
			float endY = point.Y - markerOffset * cos;
			context.GetRasterizer().bpmt(new PointF(startX, startY), new PointF(endX, endY));
			OdShapeHelper.DrawMarker(context, lineAngle, odMeasure.Point1, odMeasure.Style.StartMarker, 1f);
			OdShapeHelper.DrawMarker(context, lineAngle + 180f, odMeasure.Point2, odMeasure.Style.EndMarker, 1f);
			// The translation is pulled back along the line. On each axis the amount is textOffset
			// when that axis's sine or cosine is non-negative, otherwise the distance.
			context.GetRasterizer().oqi().TranslateX -= ((sin >= 0f) ? textOffset : distance) * sin;
			context.GetRasterizer().oqi().TranslateY += ((cos >= 0f) ? textOffset : distance) * cos;
			}
		else
			{
			context.GetRasterizer().bpmt(odMeasure.Point1, odMeasure.Point2);
			OdShapeHelper.DrawMarker(context, lineAngle - 180f, odMeasure.Point1, odMeasure.Style.StartMarker, 1f);
			OdShapeHelper.DrawMarker(context, lineAngle, odMeasure.Point2, odMeasure.Style.EndMarker, 1f);
			}
		// Each guide reaches the line distance plus its own style guide length beyond its point
		// and 11.82 behind it. With the default distance and StartGuide 0, for example, the start
		// guide spans 51.22 one way and 11.82 the other.
		float startGuide = lineDistance + odMeasure.Style.StartGuide;
		float guideOverhang = 11.820001f;
		float endGuide = lineDistance + odMeasure.Style.EndGuide;
		// Using 90 minus lineAngle gives the direction (cos L, sin L), which is at right angles to
		// the line's direction (sin L, -cos L).
		lineAngle = (90f - lineAngle) * ((float)Math.PI / 180f);
		float guideSin = (float)Math.Sin(lineAngle);
		float guideCos = (float)Math.Cos(lineAngle);
		PointF point3 = odMeasure.Point1;
		PointF startGuideEnd = new PointF(point3.X + startGuide * guideSin, point3.Y + startGuide * guideCos);
		point3 = odMeasure.Point1;
		PointF startGuideBegin = new PointF(point3.X - guideOverhang * guideSin, point3.Y - guideOverhang * guideCos);
		point3 = odMeasure.Point2;
		PointF endGuideEnd = new PointF(point3.X + endGuide * guideSin, point3.Y + endGuide * guideCos);
		point3 = odMeasure.Point2;
		PointF endGuideBegin = new PointF(point3.X - guideOverhang * guideSin, point3.Y - guideOverhang * guideCos);
		context.GetRasterizer().bpmt(startGuideBegin, startGuideEnd);
		context.GetRasterizer().bpmt(endGuideBegin, endGuideEnd);
		// The context disabled by the first override is enabled again before the base call.
		context.SetEnabled(true);
		base.__n4808c779c6bbca1812459ae2(context, element);
		}
	}
