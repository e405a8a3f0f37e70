/// <summary>
/// DrawPolyline turns a point array into a path stroked with the renderer's brush and queues it on
/// the render context. GetBorderWidth picks the width to draw for a border from its line style.
/// </summary>
internal sealed class LineDrawingHelper {
	public LineDrawingHelper() {
	}

	internal static void DrawPolyline(ShapeRenderer6 renderer, System.Drawing.PointF[] points) {
		DrawingShape shape = DrawingShape.CreatePath(points, false, true);
		shape.SetStroke(renderer.GetStrokeBrush());
		renderer.GetRenderContext().AddDrawable((Drawable)shape);
	}

	internal static float GetBorderWidth(ZenbeMex.Border border) {
		switch (border.LineStyle) {
		case ZenbeMex.LineStyle.Single:
		case ZenbeMex.LineStyle.Dot:
		case ZenbeMex.LineStyle.DashLargeGap:
		case ZenbeMex.LineStyle.DotDash:
		case ZenbeMex.LineStyle.DotDotDash:
		case ZenbeMex.LineStyle.Wave:
		case ZenbeMex.LineStyle.DoubleWave:
		case ZenbeMex.LineStyle.DashSmallGap:
		case ZenbeMex.LineStyle.DashDotStroker:
			return border.GetWidthInPoints();
		// Multi-line and 3D styles use LineWidth instead of the width in points.
		case ZenbeMex.LineStyle.Double:
		case ZenbeMex.LineStyle.Triple:
		case ZenbeMex.LineStyle.ThinThickSmallGap:
		case ZenbeMex.LineStyle.ThickThinSmallGap:
		case ZenbeMex.LineStyle.ThinThickThinSmallGap:
		case ZenbeMex.LineStyle.ThinThickMediumGap:
		case ZenbeMex.LineStyle.ThickThinMediumGap:
		case ZenbeMex.LineStyle.ThinThickThinMediumGap:
		case ZenbeMex.LineStyle.ThinThickLargeGap:
		case ZenbeMex.LineStyle.ThickThinLargeGap:
		case ZenbeMex.LineStyle.ThinThickThinLargeGap:
		case ZenbeMex.LineStyle.Emboss3D:
		case ZenbeMex.LineStyle.Engrave3D:
			return (float)border.LineWidth;
		// Thick, Hairline, Outset and Inset draw at a fixed 1 whatever the border's own width;
		// unlisted styles fall back to the width in points.
		case ZenbeMex.LineStyle.Thick:
		case ZenbeMex.LineStyle.Hairline:
			return 1f;
		case ZenbeMex.LineStyle.Outset:
		case ZenbeMex.LineStyle.Inset:
			return 1f;
		default:
			return border.GetWidthInPoints();
		}
	}
}
