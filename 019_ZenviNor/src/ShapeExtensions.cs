/// <summary>
/// Builds a pen from a render context. With a source image, it uses a brush made from that image
/// and the palette line width, then copies dash, cap and other line settings when line properties
/// exist. Without an image, it returns a transparent pen.
/// </summary>
internal static class ShapeExtensions {
	public static PenSettings ToStyledLine(this RenderContext context) {
		PenSettings pen;
		if (context.GetSourceImage() != null) {
			pen = new PenSettings(BrushConverter4.ToBrush(context.GetSourceImage()), context.GetPalette().GetLineWidth());
			if (context.GetPalette().GetLineProperties() != null) {
				LineProperties properties = context.GetPalette().GetLineProperties();
				// The dash style is set before the custom pattern below, so a pattern, when
				// present, is applied after it.
				ApplyDashStyle(pen, properties);
				pen.SetBrush((AnchorPosition)properties.GetAnchorPosition());
				if (properties.GetDashPattern() != null) {
					// A pattern with zero or one value is skipped, leaving the pen's pattern as it
					// was.
					if (properties.GetDashPattern().GetValues() != null && properties.GetDashPattern().GetValues().Length > 1) {
						pen.SetDashPattern(properties.GetDashPattern().GetValues());
					}
				}
				if (properties.GetCompoundArray() != null) {
					pen.SetCompoundArray(properties.GetCompoundArray().ToArray());
				}
				pen.SetAlignment(properties.GetAlignment());
				pen.SetMiterLimit(properties.GetMiterLimit());
				pen.SetPen((ArcStyle)properties.GetArcStyle());
				pen.SetStartCap((LineCap3)properties.GetStartCap());
				pen.SetEndCap((LineCap3)properties.GetEndCap());
				pen.SetCustomEndCap((LineJoinStyle)properties.GetCustomEndCap());
			}
		} else {
			pen = new PenSettings(ArgbColor3.Transparent);
		}
		return pen;
	}

	private static void ApplyDashStyle(PenSettings pen, LineProperties properties) {
		LineDashStyle style = LineDashStyle.Solid;
		switch (properties.GetDashKind()) {
			case DashPatternKind.Solid:
				style = LineDashStyle.Solid;
				break;
			case DashPatternKind.Dash:
				style = LineDashStyle.Dash;
				break;
			case DashPatternKind.Dot:
				style = LineDashStyle.Dot;
				break;
			case DashPatternKind.DashDot:
				style = LineDashStyle.DashDot;
				break;
			case DashPatternKind.DashDotDot:
				style = LineDashStyle.DashDotDot;
				break;
			// Any kind not listed keeps the Solid default.
			default:
				break;
		}
		pen.SetDashStyle(style);
	}
}
