/*
 * Builds, measures and draws the data labels of chart points, and decides where and whether a
 * label appears. MeasureLabel and DrawLabelInBounds each assemble the label text the same way:
 * they pick a category source, format the category, value and bubble size with the label's or the
 * point's number formats, then join the enabled parts with the label's separator. The size
 * MeasureLabel returns matches the drawn label only while the two methods stay in step, so a
 * change to one must be made in the other. The static helpers cover value formatting, negative
 * coloring, chart-type tables, bounds clamping and rotated text. The file also holds a plain usage
 * record and a helper that fills an array from a field handle.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Collections;

/// <summary>
/// A struct holding only static members, so it is used as a container for label helpers and never
/// as a value.
/// </summary>
internal struct CellRenderer
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static int CellPadding = 3;

	/// <summary>
	/// Returns the size of a point's label, or an empty size when the label is hidden or its text
	/// comes out empty. The layout box is maxWidth wide and half the chart height tall. When a
	/// legend key is shown, its width is added to the text width but its height is not used.
	/// </summary>
	internal
	static SizeF MeasureLabel(Canvas canvas, Axis2 axis, SeriesCollection3 seriesCollection, int seriesIndex, int pointIndex, int maxWidth)
	{
		ChartContext chart;
        string text;
		LabelBox labelBox;
        DataPoint2 point;
		System.Collections.ArrayList labelItems;
		double value;
		string categoryText;
		string numberFormat;
		bool formatLinked;
		System.Collections.ArrayList items;

		ChartSeries3 series = seriesCollection.GetSeries(seriesIndex);
		chart = series.GetChart();

		point = series.GetPoints().GetPoint(pointIndex);
		labelBox = point.GetLabelBox();
		// A hidden label returns before any formatting work is done.
		if (!labelBox.IsShown())
		{
			return new SizeF(0, 0);
        }

        bool useItems = false;
		// A category axis reads the primary category items, and any other axis reads the secondary
		// ones. When the category axis is not automatic, the captions and values come from the
		// secondary label list while the values used for the conversion check still come from the
		// item list. The two lists can then differ in length, which is why both counts are checked
		// below.
		if (axis.GetAxisType() == AxisType.Category)
		{
			useItems = chart.GetSeriesCollection().HasCategoryItems;
			items = chart.GetSeriesCollection().GetCategoryItems();
			labelItems = items;
		}
		else
		{
			useItems = chart.GetSeriesCollection().HasSecondaryCategoryItems;
			items = chart.GetSeriesCollection().GetSecondaryCategoryItems();
			labelItems = items;
			if (!chart.GetCategoryAxis().IsAutomatic() && useItems)
			{
				labelItems = chart.GetSeriesCollection().GetSecondaryCategoryLabels();
			}
		}

		numberFormat = labelBox.GetNumberFormat();
		formatLinked = labelBox.IsFormatLinked();
		bool usePointFormats = labelBox.UsePointFormats();
		string seriesName = series.GetName();
		string valueText, separator;
		object xValue;
		string bubbleText;
		string itemCaption;
		bool itemVisible;
		object itemValue;
		Font font;
		int rotation;
		TextAlignment2 horizontal, vertical;
		categoryText = string.Empty;
		// For chart types that IsAggregateKind accepts, the category text is the point's own X
		// value. When point formats are on, it is formatted with the point's X format instead of
		// the label's format.
		if (IsAggregateKind(series.GetChartType()))
		{
			xValue = point.GetXValue();
			categoryText = FormatValue(chart.GetSettings(), xValue, numberFormat, formatLinked, chart.IsDate1904());
			if (usePointFormats)
			{
				categoryText = FormatValue(chart.GetSettings(), xValue, point.GetXFormat(), point.IsXFormatLinked(), chart.IsDate1904());
			}
		}
		else if (useItems)
		{
			// An index past the end of the label list gives an empty caption and false. With point
			// formats on, these two values then replace the number format and the linked flag for
			// every later FormatValue call in this method, including the value and bubble text.
			itemCaption = pointIndex < labelItems.Count ? ((StyleNode)labelItems[pointIndex]).GetCaption() : string.Empty;
			itemVisible = pointIndex < labelItems.Count ? ((StyleNode)labelItems[pointIndex]).GetVisible() : false;
			if (usePointFormats)
			{
				numberFormat = itemCaption;
				formatLinked = itemVisible;
			}

			if (pointIndex < labelItems.Count && pointIndex < items.Count)
			{
				object area = ((StyleNode)items[pointIndex]).GetValue();
				itemValue = ((StyleNode)labelItems[pointIndex]).GetValue();
				int converted;
				// The category is blanked only when TryConvertToInt fails and also leaves a
				// negative result. In every other case the text comes from the label list's value,
				// not from the item value that was tested.
				if (!AxisScaleHelper.TryConvertToInt(area, chart.IsDate1904(), out converted) && converted < 0)
				{
					categoryText = string.Empty;
				}
				else
				{
					categoryText = FormatValue(chart.GetSettings(), itemValue, numberFormat, formatLinked, chart.IsDate1904());
				}
			}
			else
			{
				categoryText = string.Empty;
			}
		}
		else
		{
			// With no category items, the text comes from the axis's own label list. An index past
			// its end gives empty text.
			if (pointIndex >= axis.Labels.Count)
				categoryText = string.Empty;
			else
				categoryText = FormatValue(axis.GetChart().GetSettings(), axis.Labels[pointIndex], numberFormat, formatLinked, chart.IsDate1904());
		}

		Axis2 valueAxis = AxisPainter.GetAxisForPosition(axis);

		value = point.GetYValue();
		// On a logarithmic axis the Y value goes through ExportHelper.PowerOfTen and display units
		// are ignored. On other axes it is multiplied by 10 to the power of the display-unit
		// exponent; for example, 2.5 with exponent 3 becomes 2500.
		value = valueAxis.IsLogarithmic() ? ExportHelper.PowerOfTen(value) : value;
		value = valueAxis.IsLogarithmic() ? value : (value * Math.Pow(10, valueAxis.GetDisplayUnit().GetExponent()));
		valueText = FormatValue(valueAxis.GetChart().GetSettings(), value, numberFormat, formatLinked, chart.IsDate1904());
		if (usePointFormats)
		{
			valueText = FormatValue(valueAxis.GetChart().GetSettings(), value, point.GetYFormat(), point.IsYFormatLinked(), chart.IsDate1904());
		}

		bubbleText = FormatValue(chart.GetSettings(), point.GetSize(), numberFormat, formatLinked, chart.IsDate1904());
		if (usePointFormats)
		{
			bubbleText = FormatValue(point.GetOwner().GetSettings(), point.GetSize(), point.GetSizeFormat(), point.IsSizeFormatLinked(), chart.IsDate1904());
		}

		// An overridden value replaces the formatted value text. It uses plain ToString, so no
		// number format applies to it.
		if (point.IsValueOverridden())
		{
			valueText = point.GetOverrideValue().ToString();
		}

		separator = labelBox.GetSeparator();
		font = labelBox.GetFrame().GetFont();
		rotation = labelBox.GetRotation();
		horizontal = labelBox.GetHorizontalAlignment();
		vertical = labelBox.GetVerticalAlignment();
		SizeF bounds, measured;
		SizeF keySize = new SizeF(0, 0);
		if (labelBox.ShowLegendKey())
		{
			keySize = new SizeF((float)labelBox.GetKeyWidth(), (float)labelBox.GetKeyHeight());
		}

		text = string.Empty;
		// With no custom text, the parts are added in this order: series name, category, value,
		// bubble size. A separator goes before any part added after something is already in the
		// text, even when that part is itself empty. Custom text replaces all the parts.
		if (labelBox.GetCustomText() == null)
		{
			if (labelBox.ShowSeriesName())
			{
				text += seriesName;
			}

			if (labelBox.ShowCategoryName())
			{
				if (text != string.Empty)
				{
					text += separator;
				}

				text += categoryText;
			}

			if (labelBox.ShowValue())
			{
				if (text != string.Empty)
				{
					text += separator;
				}

				text += valueText;
			}

			if (labelBox.ShowBubbleSize())
			{
				if (text != string.Empty)
				{
					text += separator;
				}

				text += bubbleText;
			}
		}
		else
		{
			text = labelBox.GetCustomText();
		}

		bounds = new SizeF(maxWidth, chart.Height * 0.5F);
		// The text is measured before the empty check, so an empty label still costs one
		// measurement call.
		measured = TextMeasurer3.MeasureWrapped(canvas, text, rotation, font, bounds, horizontal, vertical, chart.IsHighQuality());
		if (text == string.Empty)
		{
			return new SizeF(0, 0);
		}

		if (labelBox.ShowLegendKey())
		{
			return new SizeF(measured.Width + keySize.Width, (float)measured.Height);
		}
		else
		{
			return new SizeF((float)measured.Width, (float)measured.Height);
		}
	}

	/// <summary>
	/// Converts the integer rectangle to a float rectangle and draws through DrawLabelInBounds.
	/// </summary>
	internal
	static void DrawLabel(Canvas canvas, Axis2 axis, SeriesCollection3 seriesCollection, int seriesIndex, int pointIndex, Rectangle bounds)
	{
		RectangleF boundsF = new RectangleF(bounds.X, bounds.Y, (float)bounds.Width, (float)bounds.Height);
		DrawLabelInBounds(canvas, axis, seriesCollection, seriesIndex, pointIndex, boundsF);
	}

	/// <summary>
	/// Draws one point's label. It fills and outlines the frame, draws an optional legend-key
	/// marker, then draws the text built the same way as in MeasureLabel. The final text is stored
	/// back on the label box. A negative category or value, as judged by its format, turns the text
	/// red.
	/// </summary>
	internal
	static void DrawLabelInBounds(Canvas canvas, Axis2 axis, SeriesCollection3 seriesCollection, int seriesIndex, int pointIndex, RectangleF bounds)
	{
        LabelBox labelBox;
        ChartContext chart;
		string text;
		DataPoint2 point;
		double value;
		System.Collections.ArrayList labelItems;
		string numberFormat;
		string categoryText;
		bool formatLinked;
		bool usePointFormats;

		ChartSeries3 series = seriesCollection.GetSeries(seriesIndex);
		chart = series.GetChart();

		point = series.GetPoints().GetPoint(pointIndex);
		labelBox = point.GetLabelBox();

		// Clamping runs before the visibility check. It changes only this method's copy of the
		// rectangle, because a RectangleF is passed by value.
		ClampToBounds(ref bounds, chart);

		if (!labelBox.IsShown())
		{
			return;
		}
		System.Collections.ArrayList items;
		bool useItems = false;
		if (axis.GetAxisType() == AxisType.Category)
		{
			useItems = chart.GetSeriesCollection().HasCategoryItems;
			items = chart.GetSeriesCollection().GetCategoryItems();
			labelItems = items;
		}
		else
		{
			useItems = chart.GetSeriesCollection().HasSecondaryCategoryItems;
			items = chart.GetSeriesCollection().GetSecondaryCategoryItems();
			labelItems = items;
			if (!chart.GetCategoryAxis().IsAutomatic() && useItems)
			{
				labelItems = chart.GetSeriesCollection().GetSecondaryCategoryLabels();
			}
		}

		numberFormat = labelBox.GetNumberFormat();
		formatLinked = labelBox.IsFormatLinked();
		usePointFormats = labelBox.UsePointFormats();
		bool categoryNegative;
		object xValue;
		Axis2 valueAxis;
		string valueText;
		string separator;
		object itemValue;
		bool valueNegative;
		string bubbleText;
		Color fontColor;
		int left, top, width, height;
		string seriesName = series.GetName();

		categoryText = string.Empty;
		categoryNegative = false;
		if (IsAggregateKind(series.GetChartType()))
		{
			xValue = point.GetXValue();
			categoryText = FormatValue(chart.GetSettings(), xValue, numberFormat, formatLinked, chart.IsDate1904());
			if (usePointFormats)
			{
				categoryText = FormatValue(chart.GetSettings(), xValue, point.GetXFormat(), point.IsXFormatLinked(), chart.IsDate1904());
				// Negative coloring of the category is checked only under point formats, against
				// the point's X format.
				categoryNegative = IsNegativeValue(xValue, point.GetXFormat());
			}
		}
		else if (useItems)
		{
			string itemCaption;
			bool itemVisible;
			object labelValue;
			int converted;

			itemCaption = pointIndex < labelItems.Count ? ((StyleNode)labelItems[pointIndex]).GetCaption() : string.Empty;
			itemVisible = pointIndex < labelItems.Count ? ((StyleNode)labelItems[pointIndex]).GetVisible() : false;
			if (usePointFormats)
			{
				numberFormat = itemCaption;
				formatLinked = itemVisible;
			}

			if (pointIndex < labelItems.Count && pointIndex < items.Count)
			{
				itemValue = ((StyleNode)items[pointIndex]).GetValue();
				labelValue = ((StyleNode)labelItems[pointIndex]).GetValue();
				// Same blanking rule as in MeasureLabel. Here the item value is also the value
				// tested for a negative sign.
				if (!AxisScaleHelper.TryConvertToInt(itemValue, chart.IsDate1904(), out converted) && converted < 0)
				{
					categoryText = string.Empty;
				}
				else
				{
					categoryText = FormatValue(chart.GetSettings(), labelValue, numberFormat, formatLinked, chart.IsDate1904());
				}

				if (usePointFormats)
				{
					categoryNegative = IsNegativeValue(itemValue, numberFormat);
				}
			}
			else
			{
				categoryText = string.Empty;
			}
		}
		else
		{
			if (pointIndex >= axis.Labels.Count)
				categoryText = string.Empty;
			else
				categoryText = FormatValue(axis.GetChart().GetSettings(), axis.Labels[pointIndex], numberFormat, formatLinked, chart.IsDate1904());
			// The sign test runs only when the index is inside the axis label list and point
			// formats are on.
			if (pointIndex < axis.Labels.Count & usePointFormats)
			{
				categoryNegative = IsNegativeValue(axis.Labels[pointIndex], numberFormat);
			}
		}
		valueAxis = AxisPainter.GetAxisForPosition(axis);
		value = point.GetYValue();
		value = valueAxis.IsLogarithmic() ? ExportHelper.PowerOfTen(value) : value;
		value = valueAxis.IsLogarithmic() ? value : (value * Math.Pow(10, valueAxis.GetDisplayUnit().GetExponent()));
		valueText = FormatValue(chart.GetSettings(), value, numberFormat, formatLinked, chart.IsDate1904());
		valueNegative = false;
		if (usePointFormats)
		{
			valueText = FormatValue(chart.GetSettings(), value, point.GetYFormat(), point.IsYFormatLinked(), chart.IsDate1904());
			valueNegative = IsNegativeValue(value, point.GetYFormat());
		}

		if (point.IsValueOverridden())
		{
			valueText = point.GetOverrideValue().ToString();
		}

		bubbleText = FormatValue(chart.GetSettings(), point.GetSize(), numberFormat, formatLinked, chart.IsDate1904());
		if (usePointFormats)
		{
			bubbleText = FormatValue(chart.GetSettings(), point.GetSize(), point.GetSizeFormat(), point.IsSizeFormatLinked(), chart.IsDate1904());
		}

		separator = labelBox.GetSeparator();
		Font font = labelBox.GetFrame().GetFont();
		fontColor = labelBox.GetFrame().GetFontColor();
		int rotation = labelBox.GetRotation();
		TextAlignment2 horizontal = labelBox.GetHorizontalAlignment();
		TextAlignment2 vertical = labelBox.GetVerticalAlignment();
		RectangleF keyBounds;
		// The key size is always read here, but it is used only when a legend key is shown.
		SizeF keySize = new SizeF((float)labelBox.GetKeyWidth(), (float)labelBox.GetKeyHeight());
		left = (int)bounds.X;
		top = (int)bounds.Y;
		width = (int)bounds.Width;
		height = (int)bounds.Height;
		// The frame grows by CellPadding vertically every time, and horizontally only with a
		// legend key. For example, bounds (100,50,40,20) with padding 3 give a frame of
		// (97,47,46,26) with a key and (100,47,40,26) without one.
		int frameLeft = labelBox.ShowLegendKey() ? left - CellPadding : left;
		int frameTop = top - CellPadding;
		int frameWidth = labelBox.ShowLegendKey() ? width + (2 * CellPadding) : width;
		int frameHeight = height + (2 * CellPadding);
		// The frame rectangle is stored on the label's frame, so it keeps the last drawn position,
		// and the fill and border below read it back.
		labelBox.GetFrame().Bounds = new Rectangle(frameLeft, frameTop, frameWidth, frameHeight);
		BrushFactory.FillArea(canvas, ImageTextHelper.ToRectangleF(labelBox.GetFrame().Bounds), labelBox.GetFrame().GetArea());
		ShapeDrawing2.FillRectangle(canvas, ImageTextHelper.ToRectangleF(labelBox.GetFrame().Bounds), labelBox.GetFrame().GetBorder());

		if (labelBox.ShowLegendKey())
		{
			// The key marker is drawn at the top-left of the bounds at its own size. The text area
			// then moves right by the key width and shrinks by the same amount; for example, a key
			// 10 wide turns left 100 and width 40 into 110 and 30.
			keyBounds = new RectangleF(bounds.X, bounds.Y, keySize.Width, keySize.Height);
			BorderStyleFactory.DrawItemMarker(canvas, keyBounds, series);
			left += (int)keySize.Width;
			width -= (int)keySize.Width;
		}

		text = string.Empty;
		// The stored text is cleared before it is rebuilt and set again once the text is complete.
		labelBox.SetText((string)null);
		if (labelBox.GetCustomText() == null)
		{
			if (labelBox.ShowSeriesName())
			{
				text += seriesName;
			}

			if (labelBox.ShowCategoryName())
			{
				if (text != string.Empty)
				{
					text += separator;
				}

				text += categoryText;
			}

			if (labelBox.ShowValue())
			{
				if (text != string.Empty)
				{
					text += separator;
				}

				text += valueText;
			}

			if (labelBox.ShowBubbleSize())
			{
				if (text != string.Empty)
				{
					text += separator;
				}

				text += bubbleText;
			}
		}
		else
		{
			text = labelBox.GetCustomText();
		}

		labelBox.SetText(text);
		Rectangle textBounds = new Rectangle(left, top, width, height);
		// Red overrides the frame's font color when either sign check fired.
		if (categoryNegative || valueNegative)
		{
			fontColor = System.Drawing.Color.Red;
		}

		DrawRotatedText(canvas, labelBox, textBounds, text, rotation, font, fontColor, horizontal, vertical);
	}

	/// <summary>
	/// Returns true only for a boxed double or int equal to zero whose format contains a particular
	/// pooled token. A null value, a null or empty format, or any other numeric type returns false.
	/// </summary>
	internal
	static bool IsZeroFormatted(object value, string format)
	{
		if (value == null)
		{
			return false;
		}

		if (string.IsNullOrEmpty(format))
		{
			return false;
		}

		TypeCode typeCode = Type.GetTypeCode(value.GetType());
		if (typeCode == TypeCode.Double || typeCode == TypeCode.Int32)
		{
			if (format.IndexOf(StringPool.Lookup(-188068204)) >= 0 && Convert.ToDouble(value) == 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns false at once when the frame's area is invisible. When the bounds lie inside the
	/// plot area and both the chart area and the plot area are visible, it returns true unless all
	/// of these hold: the chart type supports inside labels, the point area is invisible, Y is
	/// non-zero and the position is an inside one. Bounds outside the plot area return true when
	/// the chart area is visible. Every other case returns false.
	/// </summary>
	internal
	static bool ShouldSkipCell(ChartSeries3 series, DataPoint2 point, LabelBox labelBox, RectangleF bounds)
	{
		if (!labelBox.GetFrame().GetArea().IsVisible())
		{
			return false;
		}

		ChartContext chart = labelBox.GetFrame().GetChart();
        System.Drawing.Rectangle plotBounds = chart.GetPlotArea().Bounds;

		bool inside = ExportHelper.IsRectInside(bounds, plotBounds);
		if (inside)
		{
			if (chart.GetChartArea().GetArea().IsVisible() && chart.GetPlotArea().GetArea().IsVisible())
			{
				if (SupportsInsideLabels(series.GetBaseChartType()) && !point.GetArea().IsVisible() && point.GetYValue() != 0 && IsInsidePosition(labelBox.GetPosition()))
				{
					return false;
				}

				return true;
			}
		}

		if (!inside && chart.GetChartArea().GetArea().IsVisible())
		{
			return true;
		}

		return false;
	}

	private
	static bool IsInsidePosition(LabelPosition position)
	{
		// Only Center, InsideEnd and InsideBase count as inside positions.
		switch (position)
		{
			case LabelPosition.Center:
			case LabelPosition.InsideEnd:
			case LabelPosition.InsideBase:
				return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true for the listed column, bar, area, bubble, pyramid, cylinder and cone types. Any
	/// type not listed returns false.
	/// </summary>
	private static bool SupportsInsideLabels(ChartType2 chartType)
	{
		switch (chartType)
		{
			case ChartType2.Column:
			case ChartType2.ColumnStacked:
			case ChartType2.Column100PercentStacked:
			case ChartType2.Column3D:
			case ChartType2.Column3D100PercentStacked:
			case ChartType2.Column3DClustered:
			case ChartType2.Column3DStacked:
			case ChartType2.Bar:
			case ChartType2.Bar100PercentStacked:
			case ChartType2.Bar3D100PercentStacked:
			case ChartType2.Bar3DClustered:
			case ChartType2.Bar3DStacked:
			case ChartType2.BarStacked:
			case ChartType2.Area:
			case ChartType2.AreaStacked:
			case ChartType2.Area100PercentStacked:
			case ChartType2.Area3D:
			case ChartType2.Area3DStacked:
			case ChartType2.Area3D100PercentStacked:
			case ChartType2.Bubble:
			case ChartType2.Bubble3D:
			case ChartType2.Pyramid:
			case ChartType2.Pyramid100PercentStacked:
			case ChartType2.PyramidBar:
			case ChartType2.PyramidBar100PercentStacked:
			case ChartType2.PyramidBarStacked:
			case ChartType2.PyramidColumn3D:
			case ChartType2.PyramidStacked:
			case ChartType2.Cylinder:
			case ChartType2.Cylinder100PercentStacked:
			case ChartType2.CylinderStacked:
			case ChartType2.CylindricalBar:
			case ChartType2.CylindricalBar100PercentStacked:
			case ChartType2.CylindricalBarStacked:
			case ChartType2.CylindricalColumn3D:
			case ChartType2.Cone:
			case ChartType2.Cone100PercentStacked:
			case ChartType2.ConeStacked:
			case ChartType2.ConicalBar:
			case ChartType2.ConicalBar100PercentStacked:
			case ChartType2.ConicalBarStacked:
			case ChartType2.ConicalColumn3D:
				return true;
		}

		return false;
	}

	/// <summary>
	/// Keeps the rectangle at least 5 pixels from the chart edges by moving it without resizing it.
	/// The right and bottom checks run last, so they win. For example, with a chart width of 200, X
	/// 180 and width 40 give a right edge of 220, so X becomes 155. A rectangle 300 wide on the
	/// same chart ends at X = -105.
	/// </summary>
	public
	static void ClampToBounds(ref RectangleF bounds, ChartContext chart)
	{
		if (bounds.X < 5)
		{
			bounds.X = 5;
		}

		if (bounds.Y < 5)
		{
			bounds.Y = 5;
		}

		if (bounds.Right > chart.Width - 5)
		{
			bounds.X = chart.Width - 5 - bounds.Width;
		}

		if (bounds.Bottom > chart.Height - 5)
		{
			bounds.Y = chart.Height - 5 - bounds.Height;
		}
	}

	/// <summary>
	/// Maps a label kind to a pooled string; General and Left share one string. Any kind that is
	/// not listed gives an empty string.
	/// </summary>
	internal
	static string GetLabelForKind(LabelKind kind)
	{
		string label = string.Empty;
		switch (kind)
		{
			case LabelKind.General:
			case LabelKind.Left:
				label = StringPool.Lookup(-187749600);
				break;
			case LabelKind.Bottom:
				label = StringPool.Lookup(-187721542);
				break;
			case LabelKind.Center:
				label = StringPool.Lookup(-187722366);
				break;
			case LabelKind.Distributed:
				label = StringPool.Lookup(-187722347);
				break;
			case LabelKind.Top:
				label = StringPool.Lookup(-187746057);
				break;
		}

		return label;
	}

	/// <summary>
	/// Works like GetLabelForKind, except that a General label showing only the category name and
	/// percentage, with no series name and no value, gets the same string as Bottom.
	/// </summary>
	internal
	static string GetLabelForCell(LabelBox labelBox)
	{
		LabelKind kind = labelBox.GetLabelKind();
		string label = string.Empty;
		switch (kind)
		{
			case LabelKind.General:
				if (labelBox.ShowCategoryName() && labelBox.ShowPercentage() && !labelBox.ShowSeriesName() && !labelBox.ShowValue())
				{
					label = StringPool.Lookup(-187721542);
				}
				else
				{
					label = StringPool.Lookup(-187749600);
				}

				break;
			case LabelKind.Left:
				label = StringPool.Lookup(-187749600);
				break;
			case LabelKind.Bottom:
				label = StringPool.Lookup(-187721542);
				break;
			case LabelKind.Center:
				label = StringPool.Lookup(-187722366);
				break;
			case LabelKind.Distributed:
				label = StringPool.Lookup(-187722347);
				break;
			case LabelKind.Top:
				label = StringPool.Lookup(-187746057);
				break;
		}

		return label;
	}

	/// <summary>
	/// A null value gives empty text, and a null format gives plain ToString. For a date-time
	/// format, an int or double is treated as a serial number and turned into a DateTime using the
	/// date1904 flag before formatting. Every other value and format combination goes straight to
	/// NumberFormatter.Format, which does not receive date1904.
	/// </summary>
	internal
	static string FormatValue(Condition settings, object value, string format, bool linked, bool date1904)
	{
		if (value == null)
		{
			return string.Empty;
		}

		if (format == null)
		{
			return value.ToString();
		}

		string result = string.Empty;
		TypeCode typeCode = Type.GetTypeCode(value.GetType());

		if (IsDateTimeFormat(format))
		{
			if (typeCode == TypeCode.Double ||
				typeCode == TypeCode.Int32)
			{
				DateTime date;
				if (typeCode == TypeCode.Int32)
				{
					date = ExportHelper.ToDateTimeFromSerial((int)value, date1904);
					// The int serial 60 is formatted as a raw number, not as a converted date.
					// When the format has a 'd' and the result contains a particular pooled
					// substring, that substring is replaced with another pooled string.
					if (Convert.ToInt32(value) == 60)
					{
						result = NumberFormatter.Format(settings, value, format);
						if (format.IndexOf('d') >= 0 && result.IndexOf(StringPool.Lookup(-187769203)) >= 0)
						{
							result = result.Replace(StringPool.Lookup(-187769203), StringPool.Lookup(-188059258));
						}

						return result;
					}
					else
					{
						return NumberFormatter.Format(settings, date, format, date1904);
					}
				}
				else if (typeCode == TypeCode.Double)
				{
					date = ExportHelper.ToDateTimeFromSerial((double)value, date1904);
					return NumberFormatter.Format(settings, date, format, date1904);
				}
			}
		}

		result = NumberFormatter.Format(settings, value, format);
		return result;
	}


	/// <summary>
	/// Returns red only for a negative boxed double or int when the lowercased format contains a
	/// pooled token at an index above 0. A token at the very start does not count. In every other
	/// case, including null values, the given color comes back unchanged.
	/// </summary>
	internal
	static Color ApplyNegativeColor(object value, string format, Color color)
	{
		if (value != null)
		{
			if (format == null || format == string.Empty)
				return color;

			TypeCode typeCode = Type.GetTypeCode(value.GetType());
			if (typeCode == TypeCode.Double ||
				typeCode == TypeCode.Int32)
			{
				if (format.ToLower().IndexOf(StringPool.Lookup(-188084122)) > 0 && Convert.ToDouble(value) < 0)
				{
					return Color.Red;
				}
				else
				{
					return color;
				}
			}
		}

		return color;
	}

	/// <summary>
	/// The same test as ApplyNegativeColor, returned as a flag. DrawLabelInBounds uses it to choose
	/// red text.
	/// </summary>
	internal
	static bool IsNegativeValue(object value, string format)
	{
		if (value == null)
		{
			return false;
		}

		if (format == null || format == string.Empty)
		{
			return false;
		}

		TypeCode typeCode = Type.GetTypeCode(value.GetType());
		if (typeCode == TypeCode.Double || typeCode == TypeCode.Int32)
		{
			if (format.ToLower().IndexOf(StringPool.Lookup(-188084122)) > 0 && Convert.ToDouble(value) < 0)
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Returns true when the format contains any token, either as given or after being upper-cased.
	/// A lower-case format can therefore match an upper-case token, but the tokens themselves are
	/// never case-folded. Six of the tokens are single characters built from code points. The array
	/// is rebuilt on every call.
	/// </summary>
	private static
	bool IsDateTimeFormat(string format)
	{
		string[] tokens = new[] {
            StringPool.Lookup(-187825315),
            StringPool.Lookup(-188071578),
            StringPool.Lookup(-188071575), 
            StringPool.Lookup(-188071566),
            StringPool.Lookup(-188071611),
            StringPool.Lookup(-187853784),
            StringPool.Lookup(-188071604),
            StringPool.Lookup(-188071593),
            StringPool.Lookup(-188071586),
            StringPool.Lookup(-188071647),
            StringPool.Lookup(-188071640),
            StringPool.Lookup(-188071629),
            StringPool.Lookup(-188071622),
            StringPool.Lookup(-188071667),
            StringPool.Lookup(-188071660),
            StringPool.Lookup(-188071649),
            StringPool.Lookup(-188071453),
            StringPool.Lookup(-188071433),
            StringPool.Lookup(-188071431),
            StringPool.Lookup(-188071485),
            StringPool.Lookup(-188071465),
            StringPool.Lookup(-188071461),
            StringPool.Lookup(-188071507),
            StringPool.Lookup(-188071497),
            StringPool.Lookup(-188071496),
            ((char)24180).ToString(), ((char)26376).ToString(), ((char)26085).ToString(), ((char)26102).ToString(), ((char)20998).ToString(), ((char)31186).ToString(),
            StringPool.Lookup(-188071540)
        };

		for (int i = 0; i < tokens.Length; i++)
		{
			if (format.IndexOf(tokens[i]) != -1 || format.ToUpper().IndexOf(tokens[i]) != -1)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Delegates to ChartGeometry.IsTertiaryCategory. In both label methods, a true result makes
	/// the category text come from the point's X value.
	/// </summary>
	internal
	static bool IsAggregateKind(ChartType2 chartType)
	{
		return ChartGeometry.IsTertiaryCategory(chartType);
	}

	/// <summary>
	/// Gives the default label position for a chart type. Stacked and 100% types, area types and
	/// doughnuts get Center. Clustered column and bar families and pies get OutsideEnd. Bubble,
	/// line and scatter types get Right. Radar and anything else gets Center.
	/// </summary>
	internal
	static LabelPosition GetKindCategory(ChartType2 chartType)
	{
		switch (chartType)
		{
			case ChartType2.Area:
			case ChartType2.AreaStacked:
			case ChartType2.Area100PercentStacked:
			case ChartType2.Area3D:
			case ChartType2.Area3DStacked:
			case ChartType2.Area3D100PercentStacked:
			case ChartType2.BarStacked:
			case ChartType2.Bar100PercentStacked:
			case ChartType2.Bar3DStacked:
			case ChartType2.Bar3D100PercentStacked:
			case ChartType2.ColumnStacked:
			case ChartType2.Column100PercentStacked:
			case ChartType2.Column3DStacked:
			case ChartType2.Column3D100PercentStacked:
			case ChartType2.ConeStacked:
			case ChartType2.Cone100PercentStacked:
			case ChartType2.ConicalBarStacked:
			case ChartType2.ConicalBar100PercentStacked:
			case ChartType2.CylinderStacked:
			case ChartType2.Cylinder100PercentStacked:
			case ChartType2.CylindricalBarStacked:
			case ChartType2.CylindricalBar100PercentStacked:
			case ChartType2.Doughnut:
			case ChartType2.DoughnutExploded:
			case ChartType2.PyramidStacked:
			case ChartType2.Pyramid100PercentStacked:
			case ChartType2.PyramidBarStacked:
			case ChartType2.PyramidBar100PercentStacked:
				return LabelPosition.Center;
			case ChartType2.Bar:
			case ChartType2.Bar3DClustered:
			case ChartType2.Column:
			case ChartType2.Column3D:
			case ChartType2.Column3DClustered:
			case ChartType2.Cone:
			case ChartType2.ConicalBar:
			case ChartType2.ConicalColumn3D:
			case ChartType2.Cylinder:
			case ChartType2.CylindricalBar:
			case ChartType2.CylindricalColumn3D:
			case ChartType2.Pyramid:
			case ChartType2.PyramidBar:
			case ChartType2.PyramidColumn3D:
				return LabelPosition.OutsideEnd;
			case ChartType2.Bubble:
			case ChartType2.Bubble3D:
			case ChartType2.Line:
			case ChartType2.LineStacked:
			case ChartType2.Line100PercentStacked:
			case ChartType2.LineWithDataMarkers:
			case ChartType2.LineStackedWithDataMarkers:
			case ChartType2.Line100PercentStackedWithDataMarkers:
			case ChartType2.Line3D:
			case ChartType2.Scatter:
			case ChartType2.ScatterConnectedByCurvesWithDataMarker:
			case ChartType2.ScatterConnectedByCurvesWithoutDataMarker:
			case ChartType2.ScatterConnectedByLinesWithDataMarker:
			case ChartType2.ScatterConnectedByLinesWithoutDataMarker:
				return LabelPosition.Right;
			case ChartType2.Pie:
			case ChartType2.Pie3D:
			case ChartType2.PiePie:
			case ChartType2.PieExploded:
			case ChartType2.Pie3DExploded:
			case ChartType2.PieBar:
				return LabelPosition.OutsideEnd;
			case ChartType2.Radar:
			case ChartType2.RadarWithDataMarkers:
			case ChartType2.RadarFilled:
			default:
				return LabelPosition.Center;
		}
	}

	/// <summary>
	/// Saves the graphics state, may switch text to anti-aliasing, and draws by the absolute
	/// rotation. At 0 it draws straight into the bounds. At 90, of either sign, it rotates about
	/// the center and swaps width and height; for example, (10,20,40,100) becomes the origin
	/// (30,70) with the box (-50,-20,100,40). Any other angle measures unwrapped text against the
	/// diagonal (a 30 by 40 box gives 50) and centers a box of that size.
	/// </summary>
	public
	static void DrawRotatedText(Canvas canvas, LabelBox labelBox, Rectangle bounds, string text, int rotation, Font font, Color color, TextAlignment2 horizontal, TextAlignment2 vertical)
    {
        System.Drawing.Drawing2D.GraphicsState state = canvas.Save();
        // Anti-aliasing is turned on only when both the chart area and the label frame area are
        // visible and the hint is not already anti-aliased.
        if (labelBox.GetFrame().GetChart().GetChartArea().GetArea().IsVisible())
		{
            if (labelBox.GetFrame().GetArea().IsVisible() && canvas.GetTextRenderingHint() != System.Drawing.Text.TextRenderingHint.AntiAlias)
            {
                canvas.SetTextRenderingHint(System.Drawing.Text.TextRenderingHint.AntiAlias, false);
            }
		}

        StringFormat format = new StringFormat();
        SolidBrush brush = new SolidBrush(color);
        format.Alignment = TextMeasurer3.ToStringAlignment(horizontal);
        format.LineAlignment = TextMeasurer3.ToStringAlignment(vertical);

        int angle = Math.Abs(rotation);

        if (angle == 0)
        {
            canvas.DrawString(text, font, brush, bounds, format);
        }
        else if (angle == 90)
        {
            canvas.TranslateTransform(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            canvas.RotateTransform(-rotation);
            bounds = new Rectangle(-bounds.Height / 2, -bounds.Width / 2, bounds.Height, bounds.Width);

            canvas.DrawString(text, font, brush, bounds, format);
        }
        else
        {
            double diagonal = Math.Sqrt(Math.Pow(bounds.Width, 2.0) + Math.Pow(bounds.Height, 2.0));

            format.FormatFlags = StringFormatFlags.NoWrap;

            SizeF size = canvas.MeasureString(text, font, (int)diagonal, format);

            canvas.TranslateTransform(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            canvas.RotateTransform(-rotation);

            RectangleF rotatedBounds = new RectangleF(-size.Width / 2, -size.Height / 2, size.Width, size.Height);
            canvas.DrawString(text, font, brush, rotatedBounds, format);
        }

        // The brush and format are disposed of before the restore. The restore undoes the
        // transforms and any change of rendering hint.
        brush.Dispose();
        format.Dispose();
        canvas.Restore(state);
    }

	/// <summary>
	/// Does nothing when the label has no text format or when its source is an ArrayFormula.
	/// Otherwise it takes the label entity at the same series and point index in the source chart.
	/// It copies the text format into that entity only when the source is an ElementSpec, then
	/// attaches the entity to the label box in either case.
	/// </summary>
	internal
	static void AttachCellRenderer(ChartContext chart, int seriesIndex, int pointIndex)
	{
		DataPoint2 point = chart.GetSeriesCollection().GetSeries(seriesIndex).GetPoints().GetPoint(pointIndex);
		LabelBox labelBox = point.GetLabelBox();

		if (labelBox.GetTextFormat() != null)
		{
			if (!(labelBox.GetTextFormat().GetSource() is ArrayFormula))
			{
				BoxEntity entity = chart.GetSourceChart().GetSeriesList()[seriesIndex].GetDataPoints().GetItem(pointIndex).GetLabelEntity();
				if (labelBox.GetTextFormat().GetSource() is ElementSpec)
				{
					entity.CopyFrom((ShapeTextFormat)labelBox.GetTextFormat(), new CopyContext(CopyScope.Default));
				}

				labelBox.SetEntity(entity);
			}
		}
	}

}

/// <summary>
/// A mutable record of three long counters with no validation, so any value, including a negative
/// one, is accepted.
/// </summary>
internal sealed class SubscriptionUsage
{

	private 
	long subscriptionId;
	public
	long SubscriptionId
	{
		get { return this.subscriptionId; }
		set { this.subscriptionId = value; }
	}

	private
	long processedMB;
	public 
	long ProcessedMB
	{
		get { return this.processedMB; }
		set { this.processedMB = value; }
	}

	private
	long creditsUsed;
	public
	long CreditsUsed
	{
		get { return this.creditsUsed; }
		set { this.creditsUsed = value; }
	}
}
/// <summary>
/// Fills arrays from field handles through a delegate bound once to RuntimeHelpers.InitializeArray.
/// </summary>
internal static class ArrayInitializerHelper
{
	private static readonly ArrayInitializerDelegate initializeArray = new ArrayInitializerDelegate(System.Runtime.CompilerServices.RuntimeHelpers.InitializeArray);

	public static void InitializeFromField(System.Array array, System.RuntimeFieldHandle fieldHandle)
	{
		// The field's metadata token is read only when TypeAvailability reports true. The array is
		// filled in either case.
		if (TypeAvailability.IsAvailable())
		{
			int metadataToken = System.Reflection.FieldInfo.GetFieldFromHandle(fieldHandle).MetadataToken;
		}

		initializeArray(array, fieldHandle);
	}

	private delegate void ArrayInitializerDelegate(System.Array array, System.RuntimeFieldHandle fieldHandle);
}
