/*
 * Lays out and draws a pie chart from the chart's first series. DrawChart collects a colour, an
 * absolute value and a label text for each point, then calls LayoutChart. LayoutChart places every
 * data label (PositionLabels writes each label's rectangle into LabelBox.ajce). When outside
 * labels are enabled, it measures how far those rectangles stick out and shrinks the plot area by
 * that amount. InsetRect fits the rectangle to the projected 3-D ellipse and stores the resulting
 * depth ratio on the chart. DrawChart then writes the final rectangle back to the plot area and
 * builds a fresh efx at that rectangle to draw slices and labels.
 */
using System;

internal struct ChartLayout3
{
	/// <summary>
	/// Does nothing for an empty rectangle or for chart types other than the two 3-D pie types.
	/// </summary>
	internal static void ApplyPadding(ChartContext chart, ref System.Drawing.Rectangle bounds)
	{
		if (bounds.Width <= 0 || bounds.Height <= 0)
		{
			return;
		}

		if (chart.addw() != ChartType2.Pie3D && chart.addw() != ChartType2.Pie3DExploded)
		{
			return;
		}

		int size = chart.cdjb;
		if (chart.cdjc < size)
		{
			size = chart.cdjc;
		}

		int padding = 6;
		// The padding grows with the smaller chart dimension. A size of 70 gives 6, and a size of
		// 300 gives 6 + ceil(230 * 14 / 230) = 20. Sizes below 70 reduce it.
		padding += ExportHelper.CeilingToInt((double)((size - 70) * 14f / 230f));
		// When bebw() is true, the rectangle is inset by the padding here and then inset again
		// inside InsetRect, provided its height fits.
		if (chart.axnr().bebw())
		{
			bounds.X += padding;
			bounds.Y += padding;
			bounds.Width -= 2 * padding;
			bounds.Height -= 2 * padding;
		}

		InsetRect(ref bounds, chart, padding);
	}

	internal static void InsetRect(ref System.Drawing.Rectangle bounds, ChartContext chart, int padding)
	{
		// depthRatio is a fixed factor, roughly 0.145. adcw() is taken in degrees and adcx() as a
		// percentage that scales the depth term.
		double depthRatio = 0.1428571492433548 / Math.Cos(0.17453292519943295);
		double elevation = (double)chart.adcw() * System.Math.PI / 180.0;
		// projectedHeight is the height the tilted pie needs at the current width. projectedWidth
		// is the width that fits the current height.
		double projectedHeight = (double)bounds.Width * (Math.Sin(elevation) + depthRatio * (double)chart.adcx() / 100.0 * Math.Cos(elevation));
		double projectedWidth = (double)bounds.Height / (Math.Sin(elevation) + depthRatio * (double)chart.adcx() / 100.0 * Math.Cos(elevation));
		// For example, width 200, height 200, adcw 30 and adcx 100 give a factor of 0.5 + 0.145 *
		// 0.866 ≈ 0.626. The projected height is then 125 ≤ 200, so with padding 0 the box is
		// centred vertically at Y + 37 with height 125.
		if (projectedHeight <= (double)bounds.Height)
		{
			bounds.X += padding;
			bounds.Y += padding;
			bounds.Width -= 2 * padding;
			bounds.Height -= 2 * padding;
			// Recomputed because the inset has just changed the width.
			projectedHeight = (double)bounds.Width * (Math.Sin(elevation) + depthRatio * (double)chart.adcx() / 100.0 * Math.Cos(elevation));
			bounds.Y = ExportHelper.RoundToInt((double)bounds.Y + (double)bounds.Height / 2.0 - projectedHeight / 2.0);
			bounds.Height = ExportHelper.RoundToInt(projectedHeight);
		}
		else
		{
			// The height is too small, so the width is reduced to projectedWidth and the box is
			// centred horizontally. The padding is not applied in this branch.
			bounds.X = ExportHelper.RoundToInt((double)bounds.X + (double)bounds.Width / 2.0 - projectedWidth / 2.0);
			bounds.Width = ExportHelper.RoundToInt(projectedWidth);
		}

		// Computed from the final width and height; the chart reads this ratio back through axnj.
		double ratio = (double)bounds.Width * depthRatio * (double)chart.adcx() / 100.0 * Math.Cos(elevation) / (double)bounds.Height;
		chart.axnj((float)ratio);
	}

	internal static void DrawChart(Canvas canvas, ChartContext chart)
	{
		// Only the first series is drawn. Each point's fill is set to the chart palette entry for
		// its index when knu() is true, or otherwise to the series' single colour, and that fill
		// is then read back as the slice colour.
		ChartSeries3 series = (ChartSeries3)chart.axnq().azft()[0];
		ItemCollection7 points = series.bwyn();
		System.Drawing.Color[] colors = new System.Drawing.Color[points.Count];
		for (int i = 0; i < points.Count; i++)
		{
			DataPoint2 point = points.GetItem(i);
			if (series.knu())
			{
				point.bxpa().ahwz(chart.axnx(series.kpt()).cbfp(i));
			}
			else
			{
				point.bxpa().ahwz(series.bwyj().bcgo());
			}

			colors[i] = point.bxpa().bcgo();
		}

		double[] values = new double[points.Count];
		for (int j = 0; j < points.Count; j++)
		{
			DataPoint2 point2 = points.GetItem(j);
			values[j] = System.Math.Abs(point2.bnrv());
		}

		string[] labels = new string[points.Count];
		double total = 0.0;
		// The total uses absolute values, so negative points add to it. Shares are |value| /
		// total, and 0 when the total is 0.
		for (int k = 0; k < points.Count; k++)
		{
			total += System.Math.Abs(points[k].bnrv());
		}

		for (int l = 0; l < points.Count; l++)
		{
			double value = points.GetItem(l).bnrv();
			double share = ((total == 0.0) ? 0.0 : (System.Math.Abs(value) / total));
			labels[l] = BuildLabelText(series, l, share);
		}

		System.Drawing.Rectangle rectangle = chart.axnr().akvj;
		// The exploded type loses 5 units at the top and at the bottom before layout.
		if (chart.addw() == ChartType2.Pie3DExploded)
		{
			rectangle.Y += 5;
			rectangle.Height -= 10;
		}

		// LayoutChart may shrink the rectangle for outside labels. The result replaces the plot
		// area before the frame is drawn, so the frame and the slices share one rectangle.
		rectangle = LayoutChart(canvas, series, rectangle, values, colors, labels);
		chart.axnr().akvj = new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
		ChartRenderer.aasc(canvas, chart.axnr());
		efx layout = new efx(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, values, colors, chart.axog(), labels, points);
		layout.arzt(series);
		layout.arzt(canvas);
		layout.arzu(canvas, series);
	}

	/// <summary>
	/// Joins the parts that the label enables, in this order: series name, category, value,
	/// percent. The separator goes only between non-empty text. With the name off, category "Q1",
	/// value "40", percent "25%" and separator ", ", the result is "Q1, 40, 25%".
	/// </summary>
	private static string BuildLabelText(ChartSeries3 series, int index, double percent)
	{
		ChartContext chart = series.bwyd();
		DataPoint2 point = series.bwyn().GetItem(index);
		System.Collections.ArrayList arrayList = chart.axnq().azfl();
		Axis2 axis = chart.axnk();
		LabelBox label = point.bxpd();
		bool linked = point.bxpd().ajdx();
		bool fromSource = point.bxpd().ajdw();
		// When the percent is shown, the category and the value are formatted with an empty
		// format, and the label's format string is kept for the percent. A label with no format
		// string falls back to a default pooled format for the percent.
		string numberFormat = ((!point.bxpd().ajde()) ? point.bxpd().ajdv() : string.Empty);
		string percentFormat;
		if (point.bxpd().ajdv() == string.Empty)
		{
			percentFormat = StringPool.Lookup(-187824775);
		}
		else
		{
			percentFormat = point.bxpd().ajdv();
		}

		string seriesName = series.knd();
		string categoryText;
		if (index < axis.aaur.Count)
		{
			categoryText = CellRenderer.FormatValue(chart.adex(), axis.aaur[index], numberFormat, linked, chart.aded());
		}
		else
		{
			categoryText = string.Empty;
		}

		string caption;
		bool visible;
		// When fromSource is set, the category is formatted again with the caption and visibility
		// of the style node at this index; an index out of range gives an empty caption and false.
		// The value then uses the point's own format (bnry, bnrz).
		if (fromSource)
		{
			if (index >= 0 && index < arrayList.Count)
			{
				caption = ((StyleNode)arrayList[index]).GetCaption();
			}
			else
			{
				caption = string.Empty;
			}

			if (index >= 0 && index < arrayList.Count)
			{
				visible = ((StyleNode)arrayList[index]).GetVisible();
			}
			else
			{
				visible = false;
			}

			if (index < 0 || index >= axis.aaur.Count)
			{
				categoryText = string.Empty;
			}
			else
			{
				categoryText = CellRenderer.FormatValue(chart.adex(), axis.aaur[index], caption, visible, chart.aded());
			}
		}

		string valueText = CellRenderer.FormatValue(chart.adex(), point.bnrv(), numberFormat, linked, chart.aded());
		if (fromSource)
		{
			valueText = CellRenderer.FormatValue(chart.adex(), point.bnrv(), point.bnry(), point.bnrz(), chart.aded());
		}

		string percentText = CellRenderer.FormatValue(chart.adex(), percent, percentFormat, linked, chart.aded());
		string separator = label.ajdl();
		label.ajcz().akvu();
		label.ajdm();
		label.ajdn();
		label.ajdo();
		string result = string.Empty;
		if (label.ajdg())
		{
			result += seriesName;
		}

		if (label.ajdc())
		{
			if (result != string.Empty)
			{
				result += separator;
			}

			result += categoryText;
		}

		if (label.ajdf())
		{
			if (result != string.Empty)
			{
				result += separator;
			}

			result += valueText;
		}

		if (label.ajde())
		{
			if (result != string.Empty)
			{
				result += separator;
			}

			result += percentText;
		}

		return result;
	}

	/// <summary>
	/// Returns the plot rectangle. It is unchanged unless bebt() is true; in that case it is inset
	/// on each side by the label overflow, capped at 30% of each dimension, and then fitted by
	/// InsetRect with no padding.
	/// </summary>
	internal static System.Drawing.Rectangle LayoutChart(Canvas canvas, ChartSeries3 series, System.Drawing.Rectangle bounds, double[] values, System.Drawing.Color[] colors, string[] labels)
	{
		ChartContext chart = series.bwyd();
		ItemCollection7 points = series.bwyn();
		efx layout = new efx(bounds.X, bounds.Y, bounds.Width, bounds.Height, values, colors, chart.axog(), labels, points);
		layout.arzt(series);
		System.Drawing.Rectangle result = default(System.Drawing.Rectangle);
		result = bounds;
		PositionLabels(canvas, layout);
		// For example, a width of 400 with a measured overflow width of 150 caps the overflow at
		// 120, giving X + 120 and width 160.
		if (series.bwyd().axnr().bebt())
		{
			System.Drawing.SizeF overflow = MeasureLabelOverflow(bounds, series);
			if (overflow.Width > bounds.Width * 0.3f)
			{
				overflow.Width = bounds.Width * 0.3f;
			}

			if (overflow.Height > bounds.Height * 0.3f)
			{
				overflow.Height = bounds.Height * 0.3f;
			}

			result.X = bounds.X + (int)overflow.Width;
			result.Width = bounds.Width - 2 * (int)overflow.Width;
			result.Y = bounds.Y + (int)overflow.Height;
			result.Height = bounds.Height - 2 * (int)overflow.Height;
			InsetRect(ref result, chart, 0);
		}

		return result;
	}

	/// <summary>
	/// Computes a rectangle for each slice that has at least one entry in mfa(), stores it in the
	/// point's LabelBox.ajce, and adds it to the returned list. The share uses absolute values but
	/// divides by the plain sum of layout values. A label is measured at 17.5% of cdjb wide when
	/// the label's font test aedk() holds, and 20% otherwise, with cdjc as the height limit.
	/// </summary>
	private static System.Collections.ArrayList PositionLabels(Canvas canvas, efx layout)
	{
		System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
		stringFormat.Alignment = System.Drawing.StringAlignment.Center;
		stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
		stringFormat.Dispose();
		ChartContext chart = layout.arzw().GetSheetModel();
		double total = 0.0;
		foreach (double value in layout.arzv())
		{
			total += value;
		}

		System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
		foreach (jy slice in layout.asai())
		{
			if (slice != null && slice.mfa().Length >= 1)
			{
				DataPoint2 point = slice.mfh();
				ChartSeries3 series = point.bxoy().GetBookModel();
				LabelBox label = point.bxpd();
				double share;
				if (total == 0.0)
				{
					share = 0.0;
				}
				else
				{
					share = System.Math.Abs(point.bnrv()) / total;
				}

				float labelWidth;
				if (chart.axnr().bebt())
				{
					labelWidth = (label.ajcz().akvs().aedk() ? (chart.cdjb * 0.175f) : (chart.cdjb * 0.2f));
				}
				else
				{
					labelWidth = (label.ajcz().akvs().aedk() ? (chart.cdjb * 0.175f) : (chart.cdjb * 0.2f));
				}

				float labelHeight = chart.cdjc;
				System.Drawing.SizeF size = PieLabelLayout.MeasureSliceLabel(canvas, chart.axnq(), series.bwzc(), point.bxph(), share, labelWidth, labelHeight, 0.0);
				System.Drawing.RectangleF rectangleF = System.Drawing.RectangleF.Empty;
				System.Drawing.PointF location;
				float angle;
				switch (label.ajdi())
				{
				// Centre labels sit at a quarter along the slice (mew(0.25)) and are centred on
				// that point.
				case LabelPosition.Center:
					location = slice.mew(0.25f, out angle);
					location.X -= size.Width / 2f;
					location.Y -= size.Height / 2f;
					break;
				// Inside-end labels pull back by width * cos(angle) on the right half and by
				// height * sin(angle) for angles between 0 and 180.
				case LabelPosition.InsideEnd:
					location = slice.mew(0.5f, out angle);
					double radians = angle * System.Math.PI / 180.0;
					if (angle > 270f || angle < 90f)
					{
						location.X -= (float)(size.Width * System.Math.Cos(radians));
					}

					if (angle > 0f && angle < 180f)
					{
						location.Y -= (float)(size.Height * System.Math.Sin(radians));
					}

					break;
				// Other positions slide left across the top and bottom arcs, moving by half the
				// width at 90°, a full width from 112.5° to 247.5°, and half the width again at
				// 270°. Between 0° and 180° the label moves down by mfe(). Above 180° it moves up
				// gradually: by half the height at 180°, the full height from 225° to 315°, and
				// back to half at 360°.
				default:
					location = slice.mew(0.5f, out angle);
					if (angle > 67.5 && angle < 112.5)
					{
						location.X = (float)(location.X - (angle - 67.5) * size.Width / 45.0);
					}
					else if (angle >= 112.5 && angle <= 247.5)
					{
						location.X -= size.Width;
					}
					else if (angle > 247.5 && angle < 292.5)
					{
						location.X = (float)(location.X - size.Width + (angle - 247.5) * size.Width / 45.0);
					}

					if (angle >= 0f && angle <= 180f)
					{
						location.Y += slice.mfe();
					}
					else if (angle < 225f && angle > 180f)
					{
						location.Y = location.Y - (angle - 135f) * size.Height / 90f;
					}
					else if (angle >= 225f && angle <= 315f)
					{
						location.Y -= size.Height;
					}
					else if (angle > 315f && angle <= 360f)
					{
						location.Y = location.Y - size.Height + (angle - 315f) * size.Height / 90f;
					}

					break;
				}

				rectangleF = new System.Drawing.RectangleF(location, size);
				label.ajce = new System.Drawing.RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
				arrayList.Add(rectangleF);
			}
		}

		return arrayList;
	}

	/// <summary>
	/// Only Automatic, OutsideEnd and BestFit labels count. The result is the largest distance by
	/// which any such label rectangle extends past the bounds on either side (width) and at the top
	/// or bottom (height).
	/// </summary>
	private static System.Drawing.SizeF MeasureLabelOverflow(System.Drawing.RectangleF bounds, ChartSeries3 series)
	{
		System.Drawing.SizeF result = new System.Drawing.SizeF(0f, 0f);
		for (int i = 0; i < series.bwyn().Count; i++)
		{
			LabelBox label = series.bwyn().GetItem(i).bxpd();
			if (label.ajdi() == LabelPosition.Automatic || label.ajdi() == LabelPosition.OutsideEnd || label.ajdi() == LabelPosition.BestFit)
			{
				ExpandOverflow(bounds, label.ajce, ref result);
			}
		}

		return result;
	}

	private static System.Drawing.SizeF MeasureLabelOverflow(System.Drawing.Rectangle bounds, ChartSeries3 series)
	{
		System.Drawing.RectangleF area = new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		System.Drawing.SizeF result = MeasureLabelOverflow(area, series);
		return result;
	}

	/// <summary>
	/// Keeps the maximum rather than the sum. For bounds from 0 to 100 and a label from 90 to 130,
	/// the width overflow becomes 30 unless it is already larger. Empty label rectangles are
	/// skipped.
	/// </summary>
	private static void ExpandOverflow(System.Drawing.RectangleF bounds, System.Drawing.RectangleF area, ref System.Drawing.SizeF overflow)
	{
		if (area.IsEmpty)
		{
			return;
		}

		if ((double)area.Left < (double)bounds.Left)
		{
			float num = bounds.Left - area.Left;
			if ((double)num > (double)overflow.Width)
			{
				overflow.Width = num;
			}
		}

		if ((double)area.Right > (double)bounds.Right)
		{
			float num2 = area.Right - bounds.Right;
			if ((double)num2 > (double)overflow.Width)
			{
				overflow.Width = num2;
			}
		}

		if ((double)area.Top < (double)bounds.Top)
		{
			float num3 = bounds.Top - area.Top;
			if ((double)num3 > (double)overflow.Height)
			{
				overflow.Height = num3;
			}
		}

		if ((double)area.Bottom > (double)bounds.Bottom)
		{
			float num4 = area.Bottom - bounds.Bottom;
			if ((double)num4 > (double)overflow.Height)
			{
				overflow.Height = num4;
			}
		}
	}
}
