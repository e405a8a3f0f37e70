/*
 * Lays out cell text line by line: using the style's rotation angle, it picks either an upright or
 * quarter-turn layout or a slanted layout. ResetState sizes the block: OffsetX becomes the widest
 * line's MaxWidth and OffsetY gains every line's Spacing. ApplyDocument then places each line by
 * writing LocationX, MinWidth and, for justified or distributed text, Tracking. Both paths change
 * the shared FontMetricsBase objects in metriclist in place, and the regular path reads the
 * OffsetX and OffsetY totals.
 */
using System;

internal abstract class AlignedLineLayout : TextLayoutBase
{
	protected override void ApplyDocument(LayoutContext context)
	{
		int angle = context.GetStyle().GetRotationAngle();

		// The values 0, 255, 90 and -90 use the regular layout; any other angle goes to the
		// slanted path, which is never reached with 0, so its tangent is nonzero there.
		if (angle == 0 || angle == 255
			|| angle == 90 || angle == -90)
		{
			LayoutRegularRotation(context);
		}
		else
		{
			LayoutVariantRotation(context);
		}
	}
	/// <summary>
	/// For a slanted angle, x gathers the spacing of earlier lines into MinWidth, and y shifts each
	/// next line sideways into LocationX so the block follows the slant.
	/// </summary>
	private void LayoutVariantRotation(LayoutContext context)
	{
		float x = 0;
		float y = 0;

		int angle = context.GetStyle().GetRotationAngle();

		// Degrees to radians; for example, 45 gives about 0.785, and tan is then 1.
		double na = angle / 180f * Math.PI;

		if (angle > 0)
		{
			float sin = (float)Math.Sin((double)na);
			float cos = (float)Math.Cos((double)na);
			float tan = (float)Math.Tan((double)na);
			for (int i = 0; i < metriclist.Count; i++)
			{
				FontMetricsBase mt = (FontMetricsBase)metriclist[i];
				mt.LocationX = y;
				mt.MinWidth = x;
				// The last line gets its position but has no next line to measure against, so the
				// loop stops before advancing.
				if (i == metriclist.Count - 1)
					break;

				x += mt.Spacing;
				FontMetricsBase mtn = (FontMetricsBase)metriclist[i + 1];

				switch (TextAlignment)
				{
					case Alignment8.Left:
						// With tan 1 and a next spacing of 10, y moves by 10; steeper angles move
						// it less.
						y += mtn.Spacing / tan;
						break;
					case Alignment8.Right:
						y += mt.MaxWidth - mtn.MaxWidth + mt.Spacing / tan;
						break;
					case Alignment8.Center:
						// Each line's height projected across the slant, from its width and
						// spacing; half their difference recentres the next line.
						float hi = mt.MaxWidth * sin + mt.Spacing * cos;
						float hi1 = mtn.MaxWidth * sin + mtn.Spacing * cos;
						y += mtn.Spacing / tan;
						y -= (hi1 - hi) * 0.5f / sin;
						break;
					default:
						y += mtn.Spacing / tan;
						break;
				}
			}
		}
		else if (angle < 0)
		{
			// The angle is negated, so sin, cos and tan stay positive and the offsets are
			// subtracted from y instead.
			float sin = (float)Math.Sin((double)(-na));
			float cos = (float)Math.Cos((double)(-na));
			float tan = (float)Math.Tan((double)(-na));
			for (int i = 0; i < metriclist.Count; i++)
			{
				FontMetricsBase mt = (FontMetricsBase)metriclist[i];
				mt.LocationX = y;
				mt.MinWidth = x;
				if (i == metriclist.Count - 1)
					break;

				x += mt.Spacing;
				FontMetricsBase mtn = (FontMetricsBase)metriclist[i + 1];

				switch (TextAlignment)
				{
					case Alignment8.Left:
						y -= mt.Spacing / tan;
						break;
					case Alignment8.Right:
						y -= mtn.MaxWidth - mt.MaxWidth + mtn.Spacing / tan;
						break;
					case Alignment8.Center:
						float hi = mt.MaxWidth * sin + mt.Spacing * cos;
						float hi1 = mtn.MaxWidth * sin + mtn.Spacing * cos;
						y -= mt.Spacing / tan;
						y -= (hi1 - hi) * 0.5f / sin;
						break;
					default:
						// For this sign the default case repeats the Right formula; on the
						// positive side it repeats Left.
						y -= mtn.MaxWidth - mt.MaxWidth + mtn.Spacing / tan;
						break;
				}
			}
		}
	}
	private void LayoutRegularRotation(LayoutContext context)
	{
		float x = 0;
		float y = 0;
		float y1 = 0;

		OffsetX += context.GetFormattingOffset();
		if (IsJustifiable())
		{
			// Justifiable text takes the whole column width, converted through PointToPixel and
			// scaled by 72, instead of the measured width.
			OffsetX = ColumnwidthActual / TextLayoutBase.PointToPixel * 72;
		}

		y1 = AvailableHeight / TextLayoutBase.PointToPixel * 72;

		if (textalignmentvertical == Alignment8.Distributed ||
			textalignmentvertical == Alignment8.Justify)
		{
			if (metriclist.Count > 0)
			{
				// The test reduces to OffsetY - y1 < OffsetY / 6. With 3 lines, OffsetY 60 and y1
				// 90: -30 < 10, so y = (90 - 60) / 2 = 15 extra per gap, and OffsetY becomes 90.
				float gap = (float)metriclist.Count / 6;
				if ((OffsetY - y1) < gap * OffsetY / metriclist.Count)
				{
					if (metriclist.Count > 1)
					{
						y = (y1 - OffsetY) / (metriclist.Count - 1);
					}
					else
					{
						if (metriclist.Count == 1)
						{
							// A single line has no gaps, so half of the spare height shifts it to
							// the middle instead.
							x += (y1 - OffsetY) / 2;
						}
					}

					OffsetY = y1;
				}
			}
		}

		// Runs from the last line up: each MinWidth is lowered by the spacing plus extra gap of
		// the lines after it.
		for (int i = metriclist.Count - 1; i >= 0; i--)
		{
			FontMetricsBase m = (FontMetricsBase)metriclist[i];

			m.MinWidth = m.MinWidth - x;
			x += m.Spacing + y;

			switch (TextAlignment)
			{
				case Alignment8.Left:
					if (context.IsRtl())
					{
						// Right to left puts "left" text against the far edge: the width minus the
						// line width, the margin and the formatting offset.
						m.LocationX = OffsetX - m.MaxWidth - 1 - context.GetFormattingOffset();
					}
					else
					{
						m.LocationX = 1 + context.GetFormattingOffset();
					}
					break;
				case Alignment8.Right:
					{
						if (WrapText)
							m.LocationX = 1;
						else
						{
							if (context.IsRtl())
							{
								m.LocationX = 1 + context.GetFormattingOffset();
							}
							else
							{
								m.LocationX = OffsetX - m.MaxWidth - 1
									- context.GetFormattingOffset();
							}
						}
					}
					break;
				case Alignment8.CenterAcross:
				case Alignment8.Center:
					m.LocationX = (OffsetX - m.MaxWidth) / 2;
					break;
				case Alignment8.Justify:
					{
						m.LocationX = 1;
						OffsetX = ColumnwidthActual / TextLayoutBase.PointToPixel * 72;

						// The spare width is spread over the gaps between splits: 100 wide,
						// MaxWidth 58 and 3 splits give (100 - 2 - 58) / 2 = 20 per gap.
						if (m.TextSplits.Count >= 2 && !m.Visible)
							m.Tracking = (OffsetX - 2
								- m.MaxWidth) / (m.TextSplits.Count - 1);

						// Only the line at the end of metriclist gets tracking reset, and only
						// when it is not negative.
						if (m.Tracking >= 0 && i == metriclist.Count - 1)
						{
							m.Tracking = 0;
						}
					}
					break;
				case Alignment8.Distributed:
					m.LocationX = 1 + context.GetFormattingOffset();
					OffsetX = ColumnwidthActual / TextLayoutBase.PointToPixel * 72;

					if (m.TextSplits.Count >= 2)
					{
						// The alternate style also pads both ends, so it divides by splits + 1
						// rather than the splits - 1 inner gaps.
						int num = (this.UsesAlternateStyle()) ?
							m.TextSplits.Count + 1 : m.TextSplits.Count - 1;

						m.Tracking = (OffsetX - 2 * context.GetFormattingOffset() - 2
							- m.MaxWidth) / num;
					}
					else if (m.TextSplits.Count == 1)
					{
						// A lone split cannot be spread, so it is centred instead.
						m.LocationX = (OffsetX - m.MaxWidth) / 2;
					}
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// The widest line sets OffsetX, never lowering a larger existing value, and OffsetY adds up
	/// all spacings; an empty list leaves both unchanged.
	/// </summary>
	protected override void ResetState()
	{
		FontMetricsBase m;

		foreach (FontMetricsBase item in metriclist)
		{
			m = item;
			if (m.MaxWidth > OffsetX)
			{
				OffsetX = m.MaxWidth;
			}
			OffsetY += m.Spacing;
		}
	}

	/// <summary>
	/// True only for a non-empty line list whose cell, style and font all exist, where the font
	/// asks for justify or distributed alignment and the value kind is not Text.
	/// </summary>
	protected bool IsJustifiable()
	{
		if (metriclist.Count == 0)
		{
			return false;
		}
		if (Context.GetCell() == null || Context.GetStyle() == null || Context.GetStyle().GetFont() == null)
		{
			return false;
		}
		FontSpec font = Context.GetStyle().GetFont();
		// Because && binds tighter than ||, a Text value kind returns false whatever the alignment
		// is.
		if (font.GetAlignment() != global::TextAlignment.Justify && font.GetAlignment() != global::TextAlignment.Distributed
			|| Context.GetValueKind() == CellKind3.Text)
		{
			return false;
		}
		return true;
	}
}
