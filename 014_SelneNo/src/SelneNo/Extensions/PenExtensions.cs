/*
 * Builds a GDI+ Pen from a SelneNo Pen. It copies the brush, width and style settings, converts
 * the transform, dash pattern and custom caps, and disposes each temporary GDI+ object once it has
 * been assigned to the pen.
 */
namespace SelneNo.Extensions
{

	/// <summary>
	/// Extension methods for <see cref="Pen"/>
	/// </summary>
	public static class PenExtensions
	{
	/// <summary>
	/// Converts <see cref="Pen"/> into <see cref="System.Drawing.Pen"/>
	/// </summary>
	public static System.Drawing.Pen ToGdiPen(this Pen pen)
		{
			int index;
			// The enum settings are cast directly, so their numeric values must match the GDI+
			// enums.
			System.Drawing.Pen gdiPen = new System.Drawing.Pen(BrushExtensions.ToGdiBrush(pen.Brush), pen.Width)
			{
				Alignment = (System.Drawing.Drawing2D.PenAlignment)pen.Alignment,
				DashCap = (System.Drawing.Drawing2D.DashCap)pen.DashCap,
				DashOffset = pen.DashOffset,
				DashStyle = (System.Drawing.Drawing2D.DashStyle)pen.DashStyle,
				LineJoin = (System.Drawing.Drawing2D.LineJoin)pen.LineJoin,
				MiterLimit = pen.MiterLimit,
				StartCap = (System.Drawing.Drawing2D.LineCap)pen.StartCap,
				EndCap = (System.Drawing.Drawing2D.LineCap)pen.EndCap
			};
			// With no transform, the pen keeps the GDI+ default.
			if (pen.Transform != null)
			{
				using (var gdiMatrix = pen.Transform.ToGdiMatrix())
				{
					gdiPen.Transform = gdiMatrix;
				}
			}

			float[] dashPattern = pen.DashPattern;
			// A null or empty dash pattern is left unset.
			if (dashPattern != null && dashPattern.Length != 0)
			{
				float[] newDashPattern = new float[dashPattern.Length];
				for (index = 0; index < dashPattern.Length; index++)
				{
					// Each entry that is not positive is raised to 0.00001, so [4, 0, 2] becomes
					// [4, 0.00001, 2] and every dash length given to GDI+ is above zero.
					if (dashPattern[index] > 0f)
					{
						newDashPattern[index] = dashPattern[index];
					}
					else
					{
						newDashPattern[index] = 0.00001f;
					}
				}

				gdiPen.DashPattern = newDashPattern;
			}

			// The cap's fill and stroke paths are converted, combined with the base cap and base
			// inset, and disposed after the cap is assigned; the end cap below is built the same
			// way.
			if (pen.CustomStartCap != null)
			{
				using (var fillPath = pen.CustomStartCap.FillPath.ToGdiGraphicsPath())
				using (var strokePath = pen.CustomStartCap.StrokePath.ToGdiGraphicsPath())
				using (System.Drawing.Drawing2D.CustomLineCap gdiCustomLineCap = new System.Drawing.Drawing2D.CustomLineCap(fillPath, strokePath, (System.Drawing.Drawing2D.LineCap)pen.CustomStartCap.BaseCap, pen.CustomStartCap.BaseInset))
				{
					gdiPen.CustomStartCap = gdiCustomLineCap;
				}
			}

			if (pen.CustomEndCap != null)
			{
				using (var fillPath2 = pen.CustomEndCap.FillPath.ToGdiGraphicsPath())
				using (var strokePath2 = pen.CustomEndCap.StrokePath.ToGdiGraphicsPath())
				using (System.Drawing.Drawing2D.CustomLineCap gdiCustomLineCap2 = new System.Drawing.Drawing2D.CustomLineCap(fillPath2, strokePath2, (System.Drawing.Drawing2D.LineCap)pen.CustomEndCap.BaseCap, pen.CustomEndCap.BaseInset))
				{
					gdiPen.CustomEndCap = gdiCustomLineCap2;
				}
			}

			return gdiPen;
		}
	}
}
