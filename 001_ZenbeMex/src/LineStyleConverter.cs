/*
 * Turns a drawing Stroke into a StrokeStyle. The fill type picks the brush, and then the join,
 * width, compound line style, dash pattern and end cap are applied in turn. Unknown line or dash
 * styles fall back to a single solid line and report a warning only when a callback is given.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class LineStyleConverter
{
	public LineStyleConverter()
	{
	}

	internal static StrokeStyle BuildStrokePen(ZenbeMex.Drawing.Stroke stroke, float width, ZenbeMex.IWarningCallback warningCallback)
	{
		StrokeStyle style;
		// Patterned strokes combine the image with the fore and back colours, textured and picture
		// strokes use the image alone, and every other fill becomes a solid brush in the fore
		// colour.
		switch (stroke.GetFillType())
		{
		case FillType.Patterned:
			style = new StrokeStyle(BrushFactory.CreatePatternBrush(stroke.ImageBytes, stroke.GetForeColor(), stroke.GetBackColor(), (float)stroke.Opacity));
			break;
		case FillType.Textured:
		case FillType.Picture:
			style = new StrokeStyle(new GraphicsContext(stroke.ImageBytes));
			break;
		default:
			style = new StrokeStyle(BrushFactory.CreateSolidBrush(stroke.GetForeColor(), stroke.Opacity));
			break;
		}
		style.Set(LineCapConverter.ToGdi(stroke.JoinStyle));
		style.Set(width);
		ApplyLineStyle(style, stroke.LineStyle, warningCallback);
		ApplyDashStyle(style, stroke.DashStyle, warningCallback);
		// The end cap is converted once to a line cap and passed to both Set and SetSecondary,
		// alongside its dash cap.
		LineCap lineCap = LineCapConverter.ToGdi(stroke.EndCap);
		style.Set(LineCapConverter.ToDashCap(stroke.EndCap));
		style.Set(lineCap);
		style.SetSecondary(lineCap);
		return style;
	}

	private static void ApplyLineStyle(StrokeStyle style, ZenbeMex.Drawing.ShapeLineStyle lineStyle, ZenbeMex.IWarningCallback warningCallback)
	{
		switch (lineStyle)
		{
		case ZenbeMex.Drawing.ShapeLineStyle.Double:
			// Each array is read in pairs of start and end fractions across the width, so Double
			// gives two bands a third wide with a third between them.
			style.SetSecondary(new float[4] { 0f, 1f / 3f, 2f / 3f, 1f });
			break;
		case ZenbeMex.Drawing.ShapeLineStyle.Single:
			style.SetSecondary(new float[2] { 0f, 1f });
			break;
		case ZenbeMex.Drawing.ShapeLineStyle.ThickThin:
			// ThickThin is a 0.6 band and a 0.2 band with a 0.2 gap between them; ThinThick
			// mirrors it.
			style.SetSecondary(new float[4] { 0f, 0.6f, 0.8f, 1f });
			break;
		case ZenbeMex.Drawing.ShapeLineStyle.ThinThick:
			style.SetSecondary(new float[4] { 0f, 0.2f, 0.4f, 1f });
			break;
		case ZenbeMex.Drawing.ShapeLineStyle.Triple:
			style.SetSecondary(new float[6] { 0f, 1f / 6f, 1f / 3f, 2f / 3f, 5f / 6f, 1f });
			break;
		default:
			style.SetSecondary(new float[2] { 0f, 1f });
			if (warningCallback != null)
			{
				warningCallback.Warning(new ZenbeMex.WarningInfo(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Shapes, StringTable.Get(1247279966)));
			}
			break;
		}
	}

	private static void ApplyDashStyle(StrokeStyle style, ZenbeMex.Drawing.DashStyle dashStyle, ZenbeMex.IWarningCallback warningCallback)
	{
		switch (dashStyle)
		{
		case ZenbeMex.Drawing.DashStyle.Dash:
			// The custom patterns list dash and gap lengths alternately, while the Short variants
			// use the built-in GDI+ dash styles instead.
			style.Set(new float[2] { 4f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.DashDot:
			style.Set(new float[4] { 4f, 3f, 1f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.Dot:
			style.Set(new float[2] { 1f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.LongDash:
			style.Set(new float[2] { 8f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.LongDashDot:
			style.Set(new float[4] { 8f, 3f, 1f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.LongDashDotDot:
			style.Set(new float[6] { 8f, 3f, 1f, 3f, 1f, 3f });
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDash:
			style.Set(DashStyle.Dash);
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDashDot:
			style.Set(DashStyle.DashDot);
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDashDotDot:
			style.Set(DashStyle.DashDotDot);
			break;
		case ZenbeMex.Drawing.DashStyle.ShortDot:
			style.Set(DashStyle.Dot);
			break;
		case ZenbeMex.Drawing.DashStyle.Solid:
			style.Set(DashStyle.Solid);
			break;
		default:
			style.Set(DashStyle.Solid);
			if (warningCallback != null)
			{
				warningCallback.Warning(new ZenbeMex.WarningInfo(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Shapes, StringTable.Get(1247279902)));
			}
			break;
		}
	}
}
