/*
 * Lays out and draws pie charts. DrawPie paints only the first series: it works out slice colors,
 * absolute values and label strings, fits the plot rectangle through FitPieBounds and hands
 * everything to a PieShape. While drawing, it halves large explosions of visible labels and
 * restores them afterwards. RenderPieSeries uses LayoutLabels to store each label's box on its
 * label format, and CollectLabelOverflow then reads those boxes to shrink auto-fit plots, so
 * layout must run before the overflow is measured. InsetBounds is a separate margin step for pie
 * plot areas under auto layout.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal struct PieChartRenderer
{
	/// <summary>
	/// Leaves the rectangle alone when it has no area, the chart is not a pie or exploded pie, or
	/// the layout is manual. Otherwise it trims 4 units per side. Outside-end or best-fit data
	/// labels trim a further 6% of chart width and height per side, rounded up: a 500 by 300 chart
	/// loses another 30 and 18.
	/// </summary>
	internal static void InsetBounds(ChartArea chart, ref System.Drawing.Rectangle plotArea, Series series)
	{
		if (plotArea.Width <= 0 || plotArea.Height <= 0)
		{
			return;
		}
		if (chart.GetChartType() != ChartType2.Pie && chart.GetChartType() != ChartType2.PieExploded)
		{
			return;
		}
		if (chart.GetPlotArea().IsAutoLayout())
		{
			int widthMargin = 4;
			plotArea.X += widthMargin;
			plotArea.Y += widthMargin;
			plotArea.Width -= 2 * widthMargin;
			plotArea.Height -= 2 * widthMargin;
			if (series.HasDataLabels())
			{
				if (series.GetDataLabels().GetPosition() == LabelPosition.OutsideEnd || series.GetDataLabels().GetPosition() == LabelPosition.BestFit)
				{
					float num = (float)chart.ChartWidth / 100f * 6f;
					int num2 = ExportHelper.CeilingToInt((double)num);
					float num3 = (float)chart.ChartHeight / 100f * 6f;
					int num4 = ExportHelper.CeilingToInt((double)num3);
					plotArea.X += num2;
					plotArea.Y += num4;
					plotArea.Width -= 2 * num2;
					plotArea.Height -= 2 * num4;
				}
			}
		}
	}
	/// <summary>
	/// First trims 3/400 of the width and height per side, rounded up. It then computes num5, the
	/// height the tilted pie needs at the current width, from the elevation in radians (num4) and
	/// the height percent, and num6, the width that fits the current height. The pie is centered on
	/// whichever axis has room to spare, and the depth ratio is stored on the chart.
	/// </summary>
	private static void FitPieBounds(ref System.Drawing.Rectangle bounds, ChartArea chart)
	{
		int num = ExportHelper.CeilingToInt((double)((float)bounds.Width / 400f * 3f));
		int num2 = ExportHelper.CeilingToInt((double)((float)bounds.Height / 400f * 3f));
		bounds.X += num;
		bounds.Y += num2;
		bounds.Width -= 2 * num;
		bounds.Height -= 2 * num2;
		double num3 = 0.14285714924335478 / Math.Cos(0.17453292519943295);
		double num4 = (double)chart.GetElevation() * 3.1415926535897931 / 180.0;
		double num5 = (double)bounds.Width * (Math.Sin(num4) + num3 * (double)chart.GetHeightPercent() / 100.0 * Math.Cos(num4));
		double num6 = (double)bounds.Height / (Math.Sin(num4) + num3 * (double)chart.GetHeightPercent() / 100.0 * Math.Cos(num4));
		// At elevation 90 the sine is 1 and the cosine about 0, so num5 equals the width: a 200 by
		// 300 rectangle becomes 200 by 200, with Y moved down by 50.
		if (num5 <= (double)bounds.Height)
		{
			bounds.Y = ExportHelper.RoundToInt((double)bounds.Y + (double)bounds.Height / 2.0 - num5 / 2.0);
			bounds.Height = ExportHelper.RoundToInt(num5);
		}
		else
		{
			bounds.X = ExportHelper.RoundToInt((double)bounds.X + (double)bounds.Width / 2.0 - num6 / 2.0);
			bounds.Width = ExportHelper.RoundToInt(num6);
		}
		// Uses the final width and height, so it reflects whichever axis was shrunk.
		double newValue = (double)bounds.Width * num3 * (double)chart.GetHeightPercent() / 100.0 * Math.Cos(num4) / (double)bounds.Height;
		chart.SetDepthRatio((float)newValue);
	}
	internal static void DrawPie(Canvas graphics, ChartArea chart)
	{
		// Only the first series in the chart's list is drawn.
		Series ceChart = (Series)chart.GetSeriesList().GetItems()[0];
		DataPointCollection series = ceChart.GetPoints();
		Color[] array = new Color[series.Count];
		Color[] palette = chart.GetTheme().GetPalette().GetColors(chart.GetStyle(), series.Count);
		for (int i = 0; i < series.Count; i++)
		{
			ShapeNode3 serie = series.GetPoint(i);
			// With vary-colors on, each point takes the palette color at its index; otherwise
			// every point takes the series area color. The chosen color is written back to the
			// point's frame.
			if (ceChart.IsVaryColors())
			{
				serie.GetFrame().SetColor(palette[i]);
			}
			else
			{
				Color dataPointColor = ceChart.GetArea().GetColor();
				serie.GetFrame().SetColor(dataPointColor);
			}
			array[i] = serie.GetFrame().GetColor();
		}
		double[] array2 = new double[series.Count];
		for (int j = 0; j < series.Count; j++)
		{
			ShapeNode3 serie2 = series.GetPoint(j);
			// Slice sizes are absolute values, so negative points draw as positive slices.
			array2[j] = Math.Abs(serie2.GetOpacity());
		}
		string[] array3 = new string[series.Count];
		double num2 = 0.0;
		for (int i = 0; i < series.Count; i++)
		{
			num2 += Math.Abs(series[i].GetOpacity());
		}
		// A zero total leaves nothing to split, so nothing is drawn, and the graphics state has
		// not yet been touched.
		if (num2 == 0.0)
		{
			return;
		}
		for (int k = 0; k < series.Count; k++)
		{
			double num = Math.Abs(series.GetPoint(k).GetOpacity());
			double num3 = 0.0;
			if (num2 != 0.0)
			{
				// Each label gets the point's share of the total; for example, values 1 and 3 give
				// 0.25 and 0.75.
				num3 = num / num2;
			}
			array3[k] = BuildLabelText(ceChart, k, num3);
		}
		System.Drawing.Rectangle rectangle = chart.GetPlotArea().Bounds;
		FitPieBounds(ref rectangle, chart);
		double num4 = 0.5;
		for (int i = 0; i < series.Count; i++)
		{
			ShapeNode3 serie3 = series.GetPoint(i);
			// Visible labels with an explosion above 1 have it halved for drawing, and the
			// original is kept in SavedExplosion.
			if (serie3.GetTextFrame().IsVisible() && serie3.GetTextFrame().GetExplosionInfo().GetExplosion() > 1.0)
			{
				serie3.GetTextFrame().GetExplosionInfo().SavedExplosion = serie3.GetTextFrame().GetExplosionInfo().GetExplosion();
				serie3.GetTextFrame().GetExplosionInfo().SetExplosion(serie3.GetTextFrame().GetExplosionInfo().GetExplosion() * num4);
			}
		}
		// Anti-aliasing is switched on inside a saved graphics state, which is restored at the end
		// so the caller's smoothing mode comes back.
		GraphicsState state = graphics.SaveState();
		graphics.SetSmoothingMode(SmoothingMode.AntiAlias, true);
		PieShape pie = new PieShape((float)rectangle.X, (float)rectangle.Y, (float)rectangle.Width, (float)rectangle.Height, array2, array, chart.GetFirstSliceAngle(), array3, series);
		try
		{
			pie.SetSeries(ceChart);
			pie.Draw(graphics);
			pie.DrawLabels(graphics, ceChart);
		}
		finally
		{
			((IDisposable)pie).Dispose();
		}
		for (int i = 0; i < series.Count; i++)
		{
			ShapeNode3 serie4 = series.GetPoint(i);
			// Puts back the saved value for every visible point whose SavedExplosion is nonzero.
			if (serie4.GetTextFrame().IsVisible() && serie4.GetTextFrame().GetExplosionInfo().SavedExplosion != 0.0)
			{
				serie4.GetTextFrame().GetExplosionInfo().SetExplosion(serie4.GetTextFrame().GetExplosionInfo().SavedExplosion);
			}
		}
		graphics.RestoreState(state);
	}
	/// <summary>
	/// Returns an empty string when PieChartRenderer2.IsRenderable reports true for the point.
	/// Otherwise it builds the category, value and percent texts. It then either joins the enabled
	/// parts with the separator, fills placeholders in rich-text runs, or fills one placeholder in
	/// a custom text.
	/// </summary>
	private static string BuildLabelText(Series series, int index, double value)
	{
		string text = string.Empty;
		ChartArea chart = series.GetChart();
		ShapeNode3 serie = series.GetPoints().GetPoint(index);
		ArrayList seriesDataPoints = chart.GetSeriesList().GetDataPoints();
		ValueAxis categoryAxis = chart.GetCategoryAxis();
		if (PieChartRenderer2.IsRenderable(serie))
		{
			return string.Empty;
		}
		DataLabel2 seriesFormat = serie.GetLineFormat();
		string seriesName = series.GetName();
		bool categoryLinked = seriesFormat.IsLinkedToSource();
		// Showing the percentage makes the category use the data point's format code, just as
		// source linking does.
		if (seriesFormat.ShowPercentage())
		{
			categoryLinked = true;
		}
		string categoryFormat = seriesFormat.ShowPercentage() ? string.Empty : seriesFormat.GetNumberFormat();
		string categoryText;
		if (categoryLinked)
		{
			categoryFormat = (index >= 0 && index < seriesDataPoints.Count) ? ((DataPoint)seriesDataPoints[index]).GetFormatCode() : string.Empty;
			bool formatLinked = (index >= 0 && index < seriesDataPoints.Count) ? ((DataPoint)seriesDataPoints[index]).IsFormatLinked() : false;
			// An index outside the category axis values falls back to the chart's default category
			// text.
			categoryText = (index < 0 || index >= categoryAxis.Values.Count) ? chart.GetDefaultCategoryText() : CellRenderer3.FormatValue(chart.GetNumberSettings(), categoryAxis.Values[index], categoryFormat, formatLinked, chart.IsDate1904());
		}
		else
		{
			categoryText = (index < 0 || index >= categoryAxis.Values.Count) ? chart.GetDefaultCategoryText() : CellRenderer3.FormatValue(chart.GetNumberSettings(), categoryAxis.Values[index], categoryFormat, seriesFormat.ShowCategoryName(), chart.IsDate1904());
		}
		bool valueLinked = seriesFormat.IsLinkedToSource();
		if (seriesFormat.ShowPercentage())
		{
			valueLinked = true;
		}
		string valueFormat = seriesFormat.ShowPercentage() ? string.Empty : seriesFormat.GetNumberFormat();
		string valueText;
		if (valueLinked)
		{
			// Linked values use the point's own label format and checked flag instead of the
			// series number format.
			valueText = CellRenderer3.FormatValue(chart.GetNumberSettings(), (object)serie.GetOpacity(), serie.GetLabel(), serie.GetIsChecked(), chart.IsDate1904());
		}
		else
		{
			valueText = CellRenderer3.FormatValue(chart.GetNumberSettings(), (object)serie.GetOpacity(), valueFormat, seriesFormat.IsNumberFormatLinked(), chart.IsDate1904());
		}
		string percentText;
		// Linked labels, an empty format and one pooled format all format the share with a fixed
		// pooled format. Any other series format is applied to the share directly.
		if (seriesFormat.IsLinkedToSource() || seriesFormat.GetNumberFormat() == string.Empty || seriesFormat.GetNumberFormat() == StringPool.Lookup(-187747833))
		{
			percentText = CellRenderer3.FormatValue(chart.GetNumberSettings(), (object)value, StringPool.Lookup(-187824775), false, chart.IsDate1904());
		}
		else
		{
			string percentFormat = seriesFormat.GetNumberFormat() == string.Empty ? StringPool.Lookup(-187824775) : seriesFormat.GetNumberFormat();
			percentText = CellRenderer3.FormatValue(chart.GetNumberSettings(), (object)value, percentFormat, seriesFormat.IsNumberFormatLinked(), chart.IsDate1904());
		}
		string separator = seriesFormat.GetSeparator();
		text = string.Empty;
		// Without custom text, the parts appear in the order series name, category, value,
		// percent. A separator is added only once the text is non-empty, so an empty series name
		// adds no leading separator.
		if (seriesFormat.GetText() == null)
		{
			if (seriesFormat.ShowSeriesName())
			{
				text += seriesName;
			}
			if (seriesFormat.ShowCategoryName())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += categoryText;
			}
			if (seriesFormat.ShowValue())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += valueText;
			}
			if (seriesFormat.ShowPercentage())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += percentText;
			}
		}
		else if (seriesFormat.IsRichText())
		{
			string richText = string.Empty;
			// In each run, only the first matching placeholder kind is replaced. The result is
			// written back into the run's name, so the run no longer holds that placeholder
			// afterwards.
			for (int num = 0; num < seriesFormat.GetCharacters().Count; num++)
			{
				ITextStyle str = seriesFormat.GetCharacters()[num];
				if (str.GetName().IndexOf(StringPool.Lookup(-188014080)) >= 0)
				{
					str.SetName(str.GetName().Replace(StringPool.Lookup(-188014080), seriesName));
				}
				else if (str.GetName().IndexOf(StringPool.Lookup(-188014052)) >= 0)
				{
					str.SetName(str.GetName().Replace(StringPool.Lookup(-188014052), categoryText));
				}
				else if (str.GetName().IndexOf(StringPool.Lookup(-188013846)) >= 0)
				{
					str.SetName(str.GetName().Replace(StringPool.Lookup(-188013846), valueText));
				}
				else if (str.GetName().IndexOf(StringPool.Lookup(-188013858)) >= 0)
				{
					str.SetName(str.GetName().Replace(StringPool.Lookup(-188013858), percentText));
				}
				richText += str.GetName();
			}
			text = richText;
		}
		else
		{
			text = seriesFormat.GetText();
			if (text == string.Empty)
			{
				return string.Empty;
			}
			// Only the first placeholder found by this else-if chain is replaced. Two further
			// placeholders also map to the category and value texts.
			if (text.IndexOf(StringPool.Lookup(-188014080)) >= 0)
			{
				text = text.Replace(StringPool.Lookup(-188014080), seriesName);
			}
			else if (text.IndexOf(StringPool.Lookup(-188014052)) >= 0)
			{
				text = text.Replace(StringPool.Lookup(-188014052), categoryText);
			}
			else if (text.IndexOf(StringPool.Lookup(-188013846)) >= 0)
			{
				text = text.Replace(StringPool.Lookup(-188013846), valueText);
			}
			else if (text.IndexOf(StringPool.Lookup(-188013832)) >= 0)
			{
				text = text.Replace(StringPool.Lookup(-188013832), categoryText);
			}
			else if (text.IndexOf(StringPool.Lookup(-188013879)) >= 0)
			{
				text = text.Replace(StringPool.Lookup(-188013879), valueText);
			}
		}
		return text;
	}
	/// <summary>
	/// Lays out the labels, then on auto-fit plot areas shrinks the rectangle by how far
	/// outside-type labels overflow it, with each axis capped at 30% of its size, and refits it
	/// through FitPieBounds. Without auto-fit, the input bounds come back unchanged. Nothing is
	/// drawn here.
	/// </summary>
	internal static System.Drawing.Rectangle RenderPieSeries(Canvas graphics, Series chart, System.Drawing.Rectangle bounds, double[] values, Color[] colors, string[] labels)
	{
		ChartArea chartObj = chart.GetChart();
		DataPointCollection series = chart.GetPoints();
		PieShape gvpie = new PieShape((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height, values, colors, chartObj.GetFirstSliceAngle(), labels, series);
		try
		{
			gvpie.SetSeries(chart);
			System.Drawing.Rectangle newBounds = default(System.Drawing.Rectangle);
			newBounds = bounds;
			PieChartRenderer.LayoutLabels(graphics, gvpie);
			if (chart.GetChart().GetPlotArea().IsAutoFit())
			{
				System.Drawing.SizeF outBoundS = PieChartRenderer.MeasureLabelOverflow(bounds, chart);
				// For a width of 400, an overflow of 150 is capped at 120, so X moves 120 to the
				// right and the width becomes 160.
				if ((double)outBoundS.Width > (double)bounds.Width * 0.3)
				{
					outBoundS.Width = (float)((double)bounds.Width * 0.3);
				}
				if ((double)outBoundS.Height > (double)bounds.Height * 0.3)
				{
					outBoundS.Height = (float)((double)bounds.Height * 0.3);
				}
				newBounds.X = bounds.X + (int)outBoundS.Width;
				newBounds.Width = bounds.Width - 2 * (int)outBoundS.Width;
				newBounds.Y = bounds.Y + (int)outBoundS.Height;
				newBounds.Height = bounds.Height - 2 * (int)outBoundS.Height;
				PieChartRenderer.FitPieBounds(ref newBounds, chartObj);
			}
			return newBounds;
		}
		finally
		{
			((IDisposable)gvpie).Dispose();
		}
	}
	/// <summary>
	/// Sizes and places a label box for every slice with at least one point, stores it on the
	/// point's label format as LabelBounds, and returns the boxes. The label width is limited to
	/// 17.5% of the chart width when the label border is visible, and to 20% otherwise.
	/// </summary>
	private static ArrayList LayoutLabels(Canvas graphics, PieShape gvpie)
	{
		float angle;
		ChartArea chart = gvpie.GetPoints().GetChart();
		double num2 = 0.0;
		foreach (double num3 in gvpie.GetValues())
		{
			num2 += num3;
		}
		ArrayList arrayList = new ArrayList();
		foreach (PieSlice slice in gvpie.GetSlices())
		{
			if (slice == null || slice.GetPoints().Length < 1)
			{
				continue;
			}
			ShapeNode3 serie = slice.GetDataPoint();
			Series fSeries = serie.GetOwner().GetSeries();
			DataLabel2 eLine = serie.GetLineFormat();
			double percent;
			if (num2 == 0.0)
			{
				percent = 0.0;
			}
			else
			{
				percent = Math.Abs(serie.GetOpacity()) / num2;
			}
			float widthV;
			if (eLine.GetFrame().GetBorder().IsVisible())
			{
				widthV = chart.ChartWidth * 0.175f;
			}
			else
			{
				widthV = chart.ChartWidth * 0.2f;
			}
			float heightV = chart.ChartHeight;
			System.Drawing.SizeF size = PieChartRenderer2.MeasureLabel(graphics, chart.GetSeriesList(), fSeries.GetIndex(), serie.IndexInOwner(), percent, widthV, heightV, 0.0);
			System.Drawing.RectangleF rectangleF = System.Drawing.RectangleF.Empty;
			System.Drawing.PointF pointf;
			switch (eLine.GetPosition())
			{
				// Center labels are centered on the point that GetPointAt returns for 0.25.
				case LabelPosition.Center:
					pointf = slice.GetPointAt(0.25f, out angle);
					pointf.X -= size.Width / 2f;
					pointf.Y -= size.Height / 2f;
					break;
				case LabelPosition.InsideEnd:
				{
					// When the angle is above 270 or below 90, the box moves back by its width
					// times the cosine. For angles between 0 and 180, it moves up by its height
					// times the sine.
					pointf = slice.GetPointAt(0.5f, out angle);
					double num = (double)angle * 3.1415926535897931 / 180.0;
					if ((double)angle > 270.0 || (double)angle < 90.0)
					{
						pointf.X = pointf.X - (float)((double)size.Width * Math.Cos(num));
					}
					if ((double)angle > 0.0 && (double)angle < 180.0)
					{
						pointf.Y = pointf.Y - (float)((double)size.Height * Math.Sin(num));
					}
					break;
				}
				default:
					pointf = slice.GetPointAt(0.5f, out angle);
					// The leftward shift grows linearly from 0 to the full width between 67.5 and
					// 112.5 degrees, stays full up to 247.5, and falls back to 0 by 292.5. At 90
					// degrees the shift is half the width, which centers the box.
					if ((double)angle > 67.5 && (double)angle < 112.5)
					{
						pointf.X = (float)((double)pointf.X - ((double)angle - 67.5) * (double)size.Width / 45.0);
					}
					else if ((double)angle >= 112.5 && (double)angle <= 247.5)
					{
						pointf.X -= size.Width;
					}
					else if ((double)angle > 247.5 && (double)angle < 292.5)
					{
						pointf.X = (float)((double)pointf.X - (double)size.Width + ((double)angle - 247.5) * (double)size.Width / 45.0);
					}
					// Vertically, angles from 0 to 180 add the slice's label offset. From 180 to
					// 225 the lift grows from half to full height, stays full up to 315, then
					// eases back to half height at 360.
					if ((double)angle >= 0.0 && (double)angle <= 180.0)
					{
						pointf.Y += slice.GetLabelOffset();
					}
					else if ((double)angle < 225.0 && (double)angle > 180.0)
					{
						pointf.Y = (float)((double)pointf.Y - ((double)angle - 135.0) * (double)size.Height / 90.0);
					}
					else if ((double)angle >= 225.0 && (double)angle <= 315.0)
					{
						pointf.Y -= size.Height;
					}
					else if ((double)angle > 315.0 && (double)angle <= 360.0)
					{
						pointf.Y = (float)((double)pointf.Y - (double)size.Height + ((double)angle - 315.0) * (double)size.Height / 90.0);
					}
					break;
			}
			rectangleF = new System.Drawing.RectangleF(pointf, size);
			eLine.LabelBounds = new System.Drawing.RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
			arrayList.Add(rectangleF);
		}
		return arrayList;
	}
	/// <summary>
	/// Converts the bounds to floating point and returns the largest per-axis overflow of the
	/// labels laid out earlier.
	/// </summary>
	private static System.Drawing.SizeF MeasureLabelOverflow(System.Drawing.Rectangle bounds, Series chart)
	{
		System.Drawing.Rectangle bounds2 = bounds;
		System.Drawing.RectangleF rectangleF = ExportHelper.ToRectangleF(bounds2);
		System.Drawing.SizeF outBoundS = PieChartRenderer.CollectLabelOverflow(rectangleF, chart);
		return outBoundS;
	}
	private static System.Drawing.SizeF CollectLabelOverflow(System.Drawing.RectangleF bounds, Series chart)
	{
		System.Drawing.SizeF size = new System.Drawing.SizeF(0f, 0f);
		for (int num = 0; num < chart.GetPoints().Count; num++)
		{
			DataLabel2 seriesFormat = chart.GetPoints().GetPoint(num).GetLineFormat();
			LabelPosition position = seriesFormat.GetPosition();
			// Only best-fit, outside-end and custom labels are counted.
			if (position == LabelPosition.BestFit || position == LabelPosition.OutsideEnd || position == LabelPosition.Custom)
			{
				PieChartRenderer.ExpandOverflow(bounds, seriesFormat.LabelBounds, ref size);
			}
		}
		return size;
	}
	/// <summary>
	/// Width keeps the largest left or right overflow, and height the largest top or bottom
	/// overflow; the two sides are never added. For example, a label at left 10 against a chart
	/// left of 30 raises width to 20, unless it is already larger. Empty label bounds change
	/// nothing.
	/// </summary>
	private static void ExpandOverflow(System.Drawing.RectangleF cBounds, System.Drawing.RectangleF rtBounds, ref System.Drawing.SizeF outBounds)
	{
		if (rtBounds.IsEmpty)
		{
			return;
		}
		if ((double)rtBounds.Left < (double)cBounds.Left)
		{
			float left = cBounds.Left - rtBounds.Left;
			if ((double)left > (double)outBounds.Width)
			{
				outBounds.Width = left;
			}
		}
		if ((double)rtBounds.Right > (double)cBounds.Right)
		{
			float num = rtBounds.Right - cBounds.Right;
			if ((double)num > (double)outBounds.Width)
			{
				outBounds.Width = num;
			}
		}
		if ((double)rtBounds.Top < (double)cBounds.Top)
		{
			float num2 = cBounds.Top - rtBounds.Top;
			if ((double)num2 > (double)outBounds.Height)
			{
				outBounds.Height = num2;
			}
		}
		if ((double)rtBounds.Bottom > (double)cBounds.Bottom)
		{
			float num3 = rtBounds.Bottom - cBounds.Bottom;
			if ((double)num3 > (double)outBounds.Height)
			{
				outBounds.Height = num3;
			}
		}
	}
}
