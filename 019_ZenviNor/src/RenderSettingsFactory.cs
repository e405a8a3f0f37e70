/*
 * Builds a Pen4 from PenSettings: the brush comes from the settings path, and width, caps, join,
 * miter limit, dash data, brush and compound array are copied across. Under Mono, the pen geometry
 * is adjusted so thin lines do not fall below one unit, and dash gaps are rescaled by the
 * transform.
 */
using System;

internal static class RenderSettingsFactory
{
	public static Pen4 CreateStyle(PenSettings settings, AffineMatrix8 transform)
	{
		float scaleX = 1f;
		float scaleY = 1f;
		float scaledHeight = 0f;
		Pen4 result = new Pen4(BrushConverter2.CreateBrush(settings.GetPath()));
		// The scale comes from matrix element 0 for x and element 3 for y; for example, width 0.5
		// with a factor times scale of 1 gives a scaled width of 0.5, so scaleX is 1/1/0.5 = 2,
		// which brings the drawn width to 1.
		if (RuntimeHelper.GetPlatform() == PlatformKind.Mono)
		{
			if (settings.GetWidth() > 0f)
			{
				float pixelToPoint = (float)UnitConverter3.PixelsToPoints(1.0);
				float matrixScaleX = ((transform == null) ? 1f : transform.ToArray()[0]);
				float matrixScaleY = ((transform == null) ? 1f : transform.ToArray()[3]);
				float scaledWidth = settings.GetWidth() * pixelToPoint * matrixScaleX;
				scaledHeight = settings.GetWidth() * pixelToPoint * matrixScaleY;
				if (scaledWidth < 1f)
				{
					scaleX = 1f / (pixelToPoint * matrixScaleX) / settings.GetWidth();
				}
				if (scaledHeight < 1f)
				{
					scaleY = 1f / (pixelToPoint * matrixScaleY) / settings.GetWidth();
				}
				// A computed factor of zero falls back to 1.
				scaleX = ((scaleX == 0f) ? 1f : scaleX);
				scaleY = ((scaleY == 0f) ? 1f : scaleY);
				// If setting the geometry fails, the exception is swallowed and the pen is
				// returned without that matrix.
				try
				{
					result.SetGeometry(new AffineMatrix8(scaleX, 0f, 0f, scaleY, 0f, 0f));
				}
				catch (Exception)
				{
				}
			}
		}
		result.SetWidth(settings.GetWidth());
		result.SetStartCap(settings.GetStartCap());
		result.SetEndCap(settings.GetEndCap());
		result.SetLineJoin(settings.GetCustomEndCap());
		// The miter limit is capped at 10000.
		result.SetMiterLimit((settings.GetMiterLimit() > 10000f) ? 10000f : settings.GetMiterLimit());
		result.SetDashOffset(settings.GetAlignment());
		result.SetDashCap(settings.GetPen());
		result.SetBrush(settings.GetBrush());
		result.SetDashStyle(settings.GetDashStyle());
		try
		{
			// Any ArgumentException raised while setting dash data is ignored. On other platforms,
			// only a Custom style copies the pattern.
			if (settings.GetDashStyle() != 0)
			{
				if (RuntimeHelper.GetPlatform() != PlatformKind.Mono)
				{
					if (settings.GetDashStyle() == LineDashStyle.Custom)
					{
						result.SetDashPattern(settings.GetDashPattern());
					}
				}
				else if (settings.GetDashPattern() != null)
				{
					// Odd-indexed entries (gaps) are multiplied by PointsToPixels(1)/matrix[0] and
					// rounded, while dashes stay as given; for example, a gap of 2 with a scale of
					// 1.5 becomes 3.
					float matrixScale = ((transform == null) ? 1f : transform.ToArray()[0]);
					float gapScale = (float)UnitConverter3.PointsToPixels(1.0) / matrixScale;
					result.SetDashStyle(LineDashStyle.Custom);
					float[] array = new float[settings.GetDashPattern().Length];
					for (int i = 0; i < settings.GetDashPattern().Length; i++)
					{
						array[i] = ((i % 2 > 0) ? ((float)Math.Round(settings.GetDashPattern()[i] * gapScale)) : settings.GetDashPattern()[i]);
						// A gap that rounds to zero keeps its unrounded scaled value.
						if (array[i] == 0f && i % 2 > 0)
						{
							array[i] = settings.GetDashPattern()[i] * gapScale;
						}
					}
					try
					{
						result.SetDashPattern(array);
					}
					catch (Exception)
					{
					}
				}
			}
		}
		catch (ArgumentException)
		{
		}
		// The compound array is copied only when it is non-empty and the pen's brush value is not
		// LineJoin3.Bevel.
		if (settings.GetCompoundArray().Length > 0 && result.GetBrush() != LineJoin3.Bevel)
		{
			result.SetCompoundArray(settings.GetCompoundArray());
		}
		return result;
	}
}
