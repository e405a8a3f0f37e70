/// <summary>
/// Applies width and measure corrections keyed by font-name strings from StringPool and by exact
/// sizes. AdjustWidthForStyle scales or widens a width depending on the font name, the visitor's
/// type and whether layout.vcp() reports Top alignment; at most one font branch applies per call.
/// LookupFixedWidth and GetSpecialWidth return fixed widths for exact name and size pairs, and -1
/// when none matches, so a 0 result can still be a real width. AdjustMeasure swaps eight exact
/// measures for nearby values. For one font with tiz() of 11, it scales measures up to 12.75 by
/// 0.96 / scale, so 12.5 at scale 1 gives 12.0.
/// </summary>
internal sealed class WidthAdjuster
{
	internal static float AdjustWidthForStyle(float width, FontSpec font, float unit, ReportVisitor visitor, LayoutContext layout)
	{
		string fontName = font.tjc();
		if (fontName.Equals(StringPool.Lookup(-188083207)))
		{
			width = width * 2f / 3f;
		}
		else
		{
			if (fontName.Equals(StringPool.Lookup(-187973190)) && (!(visitor is ColumnGroup2) || font.tjf() != 7.0))
			{
				if (layout.vcp() != null && layout.vcp().bmks() == Alignment8.Top)
				{
					width += unit;
					if (layout.vcp().bmkt())
					{
						width += unit;
					}
				}
			}
			else if (fontName.Equals(StringPool.Lookup(-187699756)) && font.tjf() == 5.0)
			{
				if (layout.vcp() != null && layout.vcp().bmks() == Alignment8.Top && layout.vcp().bmkt())
				{
					width += unit;
				}
			}
			else if (fontName.Equals(StringPool.Lookup(-188083245)))
			{
				width *= 2.7f;
			}
			else if (fontName.Equals(StringPool.Lookup(-188083266)))
			{
				width += 1.25f * unit;
			}
			else if (visitor is ContainerShape && fontName.Equals(StringPool.Lookup(-188081491)))
			{
				width += 2f * unit;
			}
		}
		return width;
	}

	internal static float LookupFixedWidth(string fontName, float size, float scale)
	{
		if (size == 6.48f && scale == 1f && fontName.Equals(StringPool.Lookup(-187699756)))
		{
			return 0f;
		}
		if (size == 6.96f && fontName.Equals(StringPool.Lookup(-188081470)))
		{
			return 2.2f;
		}
		if (size == 10f && fontName.Equals(StringPool.Lookup(-188083316)))
		{
			return 8f;
		}
		return -1f;
	}

	internal static double AdjustMeasure(double measure, FontSpec font, double scale)
	{
		if (measure == 14.1)
		{
			return 13.97;
		}
		if (measure == 12.95)
		{
			return 12.87;
		}
		if (measure == 18.6)
		{
			return 18.5;
		}
		if (measure == 20.1)
		{
			return 19.96;
		}
		if (measure == 15.6)
		{
			return 15.5;
		}
		if (measure == 17.1)
		{
			return 16.97;
		}
		if (measure == 21.95)
		{
			return 21.92;
		}
		if (measure == 15.95)
		{
			return 15.94;
		}
		if (measure <= 12.75 && font.tjc() == StringPool.Lookup(-187710511) && font.tiz() == 11)
		{
			return measure * 0.96 / scale;
		}
		return measure;
	}

	internal static float GetSpecialWidth(string fontName, double size)
	{
		if (size == 6.5 && fontName == StringPool.Lookup(-187699756))
		{
			return 12f;
		}
		if (size == 8.0 && fontName == StringPool.Lookup(-187699756))
		{
			return 14f;
		}
		return -1f;
	}
}
