/*
 * Measures, lays out and draws chart axis labels, and does calendar arithmetic on serial day
 * numbers. LongestLabel and MeasureItems format label text and measure it. GridStep derives a
 * label step from the blank entries in a label list, and NeedsRotation, CanStackLabels and
 * IsHorizontalLabel choose the label orientation from the axis settings and chart type.
 * LayoutAxisLabels stores half the size of the end tick labels into the axis's aauz and aava
 * fields. DrawBarGroups draws multi-level category labels whose widths come from CountNodes times
 * a unit width, and calls DrawSeries for child dividers. The text-drawing helpers save canvas
 * state, move the origin to the box centre, rotate, draw and restore.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;

internal partial struct AxisGridPainter
{
	/// <summary>
	/// Returns the widest single line found among the labels of every aayd()-th value. Each label
	/// is split by the pooled regex, and each piece is measured with the style font. Only a
	/// strictly wider piece replaces the current one, so ties keep the earlier text. An empty
	/// values list returns an empty string. aayd() is the loop stride and must be positive, or the
	/// loop never advances.
	/// </summary>
	private static string LongestLabel(ValueAxis axis, System.Collections.ArrayList values, bool useNumberFormat, System.Collections.ArrayList points, Series series, TextStyle3 style)
	{
		int index;
		ChartArea area = axis.bxru();
		int partIndex;
		string text;
		float lineWidth;
		string[] parts;
		string longest;
		float maxWidth;
		string widestPart;
		// The first knl() entry supplies the series-level format and flag, which are used only by
		// the scaled branch below.
		string seriesFormat = series.knl()[0].GetText();
		bool seriesLinked = series.knl()[0].GetIsLocked();
		System.Text.RegularExpressions.Regex splitter = new System.Text.RegularExpressions.Regex(StringPool.Lookup(-188059255));
		longest = string.Empty;
		maxWidth = 0f;
		for (index = 0; index < values.Count; index += axis.aayd()) 
		{
			text = string.Empty;
			if (useNumberFormat) 
			{
				// When there are more values than points, the per-point format falls back to empty
				// and the flag falls back to false.
				string format = index < points.Count ? ((DataPoint) points[index]).GetCaption() : string.Empty;
				bool linked = index < points.Count ? ((DataPoint) points[index]).GetVisible() : false;
				// With series.kpr() set and a double value, the value is scaled by 10^bonx() and
				// formatted with the series format. For example, 2.5 with bonx() 3 is formatted as
				// 2500.
				if (series.kpr() && values[index] is double) 
				{
					text = CellRenderer3.FormatValue(area.adex(), System.Convert.ToDouble(values[index]) * System.Math.Pow(10, axis.bxsb().bonx()), seriesFormat, seriesLinked, area.aded());
				}
				else
				{
					text = CellRenderer3.FormatValue(area.adex(), values[index], format, linked, area.aded());
				}
			}
			else
			{
				text = FormatCellText(axis, values[index]);
			}
			// A label can hold several lines, and only its widest line competes with the other
			// labels.
			parts = splitter.Split(text);
			lineWidth = 0f;
			widestPart = string.Empty;
			for (partIndex = 0; partIndex < parts.Length; partIndex++) 
			{
				System.Drawing.SizeF partSize = ExportHelper.CopySizeF(TextLayoutHelper.MeasureTextSize(area.rnj(), parts[partIndex], style.GetFont()));
				if (partSize.Width > lineWidth) 
				{
					lineWidth = partSize.Width;
					widestPart = parts[partIndex];
				}
			}
			// The comparison across labels uses the widest line of each label, not the whole label
			// text.
			if (lineWidth > maxWidth) 
			{
				maxWidth = lineWidth;
				longest = widestPart;
			}
		}
		return longest;
	}

	/// <summary>
	/// Returns 1 when the label kind is disabled, and defaultStep when exactly one label exists.
	/// Otherwise it counts blank labels before the first non-blank one (leading) and after it
	/// (trailing). At each later non-blank label, m = min(leading, trailing/2) and the step is
	/// round(2m + 1). The smallest such step is returned. Example: A,"","",B,"","",C gives leading
	/// 100 and trailing 2, so m = 1 and the step is 3. The next gap starts from trailing 1, giving
	/// 3 again, so the result is 3.
	/// </summary>
	private static int GridStep(ValueAxis axis, int defaultStep)
	{
		float leading, trailing;
		ChartArea area = axis.bxru();
		int index;
		System.Collections.ArrayList labels;
		int step, minStep;
		bool enabled = false;
		// A category axis reads its labels and enabled flag through aeyn/aeyh; every other kind
		// reads through aeyo/aeyi.
		if (axis.aaxf() == AxisKind.Category) 
		{
			labels = area.addj().aeyn();
			area.addj().aeyp();
			enabled = area.addj().aeyh;
		}
		else
		{
			labels = area.addj().aeyo();
			area.addj().aeyr();
			enabled = area.addj().aeyi;
		}
		if (!enabled) 
		{
			return 1;
		}
		if (labels.Count == 1)
		{
			return defaultStep;
		}
		step = 1;
		minStep = int.MaxValue;
		leading = 0;
		trailing = 0;
		bool inLeading = true;
		for (index = 0; index < labels.Count; index++) 
		{
			DataPoint point = (DataPoint) labels[index];
			// A label counts as blank when its value is null or an empty string.
			if (point.GetValue() == null || point.GetValue().Equals(string.Empty)) 
			{
				if (inLeading) 
				{
					leading++;
				}
				else
				{
					trailing++;
				}
			}
			else if (inLeading) 
			{
				// When the very first label is non-blank, leading becomes 100, so the first gap is
				// limited only by trailing/2.
				if (index == 0) 
				{
					leading = 100;
				}
				if (leading > 0) 
				{
					inLeading = false;
				}
				else
				{
					return 1;
				}
			}
			else
			{
				if (index == labels.Count) 
				{
					trailing = 100;
				}
				// trailing is not reset after this, so the blank count of the next gap starts from
				// this clamped value.
				trailing = (leading < trailing / 2 ? leading : trailing / 2);
				leading = trailing;
				step = ExportHelper.RoundToInt(leading + 1 + trailing);
				// Two adjacent non-blank labels give m = 0 and a step of 1, which ends the scan at
				// once.
				if (step <= 1) 
				{
					return 1;
				}
				if (step < minStep) 
				{
					minStep = step;
				}
			}
		}
		// If no second non-blank label was reached, no step was measured and the result falls back
		// to 1.
		if (minStep != int.MaxValue) 
		{
			return minStep;
		}
		return 1;
	}

	/// <summary>
	/// Returns false when aaxp() is false, when aayb() is None, or when the style's cbvi() is
	/// neither 0 nor ±90. LayoutAxisLabels passes cbvi() as the text angle. Value axes and Bar or
	/// BarPyramid charts then always qualify. Other axes qualify only when aaxb() is false and the
	/// chart is not a radar type.
	/// </summary>
	internal static bool NeedsRotation(ValueAxis axis, Series series) 
	{
		if (!axis.aaxp() || axis.aayb() == AxisKind2.None) 
		{
			return false;
		}
		if (axis.bxrz().cbvi() != 0 && System.Math.Abs(axis.bxrz().cbvi()) != 90)
		{
			return false;
		}
		if (axis.aaxf() == AxisKind.Value || axis.aaxf() == AxisKind.SecondaryValue || series.kpb() == ChartType2.BarPyramid || series.kpb() == ChartType2.Bar) 
		{
			return true;
		}
		if (!axis.aaxb() && series.kpb() != ChartType2.Radar && series.kpb() != ChartType2.RadarFilled) 
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shares the first exclusions with NeedsRotation, and additionally requires aaxb() to be true
	/// and an angle of 0. Because of this, it and NeedsRotation never both return true for the same
	/// arguments.
	/// </summary>
	internal static bool CanStackLabels(ValueAxis axis, Series series) 
	{
		if (!axis.aaxp() || axis.aayb() == AxisKind2.None) 
		{
			return false;
		}
		if (axis.aaxf() == AxisKind.Value || axis.aaxf() == AxisKind.SecondaryValue || series.kpb() == ChartType2.BarPyramid || series.kpb() == ChartType2.Bar) 
		{
			return false;
		}
		if (axis.aaxb() && axis.bxrz().cbvi() == 0 && series.kpb() != ChartType2.Radar && series.kpb() != ChartType2.RadarFilled) 
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true only for primary or secondary category axes on non-radar charts whose angle is
	/// slanted, such as 45. NeedsRotation already returns false for those angles, so the check at
	/// the top never rejects a slanted case.
	/// </summary>
	internal static bool IsHorizontalLabel(ValueAxis axis, Series series) 
	{
		if (!axis.aaxp() || axis.aayb() == AxisKind2.None) 
		{
			return false;
		}
		if (NeedsRotation(axis, series)) 
		{
			return false;
		}
		if (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory) 
		{
			if (series.kpb() != ChartType2.Radar && series.kpb() != ChartType2.RadarFilled && System.Math.Abs(axis.bxrz().cbvi()) != 90 && axis.bxrz().cbvi() != 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the largest label width and the largest label height as independent maxima, which
	/// can come from different points. cellSize is a struct copy, so widening it by 4 does not
	/// change the caller's value.
	/// </summary>
	internal static System.Drawing.Size MeasureItems(Canvas canvas, System.Collections.IList points, int rotation, TextStyle3 style, System.Drawing.SizeF cellSize, double unitWidth)
	{
		ChartArea area = style.GetHost().bxru();
		cellSize.Width += 4;
		int index;
		DataPoint point;
		int maxWidth = 0;
		int maxHeight = 0;
		for (index = 0; index < points.Count; index++) 
		{
			point = (DataPoint) points[index];
			string text = CellRenderer3.FormatValue(area.adex(), point.GetValue(), point.GetCaption(), point.GetVisible(), area.aded());
			int span = CountNodes(point);
			float spanWidth;
			System.Drawing.SizeF limit = new System.Drawing.SizeF(cellSize.Width, cellSize.Height);
			// The span is the point's leaf count times unitWidth. It replaces the cell width as
			// the wrapping limit only when it is narrower than the cell but still wider than the
			// text's longest line. Example: cell 104, unitWidth 20, 3 leaves gives a span of 60. A
			// longest line of 40 sets the limit to 60; a longest line of 70 keeps 104.
			spanWidth = (float) (span * unitWidth);
			float longestLine = TextLayoutHelper.MeasureLongestLine(canvas, area.rno(), text, style.GetFont(), true);
			if (spanWidth < limit.Width && spanWidth > longestLine)
			{
				limit.Width = spanWidth;
			}
			System.Drawing.Size size = TextLayoutHelper.MeasureTextBoundsF(canvas, text, rotation, style.GetFont(), limit, TextAlignment2.Center, TextAlignment2.Center, style.cbvs(), area.rno());
			if (size.Width > maxWidth) 
			{
				maxWidth = size.Width;
			}
			if (size.Height > maxHeight)
			{
				maxHeight = size.Height;
			}
		}
		return new System.Drawing.Size(maxWidth, maxHeight);
	}

	/// <summary>
	/// Formats and measures only the first and last tick values in aaur, using the same rotation
	/// and font as drawing. It then stores half of each label's extent as the axis margins aauz and
	/// aava. It returns without touching those fields when aayb() is None or there are no ticks.
	/// With a single tick, both margins come from that one label.
	/// </summary>
	internal static void LayoutAxisLabels(Canvas canvas, ValueAxis axis, Series series, bool horizontal)
	{
		if (axis.aayb() == AxisKind2.None || axis.aaur.Count == 0) 
		{
			return;
		}
		int index;
		ShapeNode3 node;
		int startMargin, endMargin;
		TextStyle3 style;
		ChartArea area = axis.bxru();
		node = series.knl().aqjd(0);
		bool useFormat;
		ChartType2 chartType = series.kpb();
		style = axis.bxrz();
		string format = node != null ? node.GetLabel() : string.Empty;
		// With no node, the linked flag defaults to true and the format defaults to empty.
		bool linked = node != null ? node.GetIsChecked() : true;
		useFormat = false;
		// The node's number format is applied only when the style's cbvg() is set and a node
		// exists.
		if (style.cbvg() && node != null) 
		{
			useFormat = true;
		}
		startMargin = 0;
		endMargin = 0;
		// The significant-decimal count is computed once from aaxu(), which is passed through aaxq
		// when aaxl() is true. Both end labels then round the same way.
		int decimals = ExportHelper.CountSignificantDecimals(axis.aaxl() ? axis.aaxq(axis.aaxu()) : axis.aaxu());
		for (index = 0; index < axis.aaur.Count; index++) 
		{
			if (index == 0 || index == axis.aaur.Count - 1) 
			{
				double value = System.Convert.ToDouble(axis.aaur[index]);
				string text = FormatValue(axis, value, decimals, chartType, format, useFormat, linked);
				System.Drawing.Size size = TextLayoutHelper.MeasureTextBounds(area.rnj(), text, style.cbvi(), style.GetFont(), area.addl().auwq.Size, TextAlignment2.Center, TextAlignment2.Center, style.cbvs(), area.rno());
				if (index == 0) 
				{
					// On a horizontal axis the first label feeds the end margin and the last label
					// feeds the start margin. Example: a first label 40 wide gives an end margin
					// of 20.
					if (horizontal) 
					{
						endMargin = size.Width / 2;
					}
					else
					{
						startMargin = size.Height / 2;
					}
				}
				if (index == axis.aaur.Count - 1) 
				{
					if (horizontal) 
					{
						startMargin = size.Width / 2;
					}
					else
					{
						endMargin = size.Height / 2;
					}
				}
			}
		}
		// When aaxo() is set, the two margins trade places.
		if (axis.aaxo()) 
		{
			int swap = startMargin;
			startMargin = endMargin;
			endMargin = swap;
		}
		axis.aauz = startMargin;
		axis.aava = endMargin;
	}

	/// <summary>
	/// Formats one tick value the same way the drawn axis does. The value is first rounded to the
	/// given significant decimals when the count is under 15. It is then converted with aaxp when
	/// aaxl() is set.
	/// </summary>
	private static string FormatValue(ValueAxis axis, double value, int decimals, ChartType2 chartType, string format, bool useFormat, bool linked) 
	{
		if (decimals < 15)
		{
			value = ExportHelper.RoundToSignificant(value, decimals);
		}
		ChartArea area = axis.bxru();
		double displayValue = axis.aaxl() ? axis.aaxp(value) : value;
		// With aays() the format becomes a pooled one and no power-of-ten scaling is applied.
		// Otherwise a value without aaxl() is multiplied by 10^bonx(), so 1.5 with bonx() 2
		// becomes 150. The pooled format matters only when useFormat is true.
		if (axis.aays()) 
		{
			format = StringPool.Lookup(-187824775);
		}
		else
		{
			displayValue = axis.aaxl() ? displayValue : displayValue * System.Math.Pow(10, axis.bxsb().bonx());
		}
		string text = string.Empty;
		if (useFormat) 
		{
			text = CellRenderer3.FormatValue(axis.bxru().adex(), displayValue, format, linked, area.aded());
		}
		else
		{
			text = FormatCellText(axis, displayValue);
		}
		return text;
	}

	internal static System.DateTime ToDateTime(double serial, bool date1904) 
	{
		double value = serial;
		bool mode = date1904;
		System.DateTime date = ExportHelper.ToDateTimeFromSerial(value, mode);
		return date;
	}

	/// <summary>
	/// The cast truncates any fractional part of the serial toward zero.
	/// </summary>
	internal static int ToSerialNumber(System.DateTime date, bool date1904) 
	{
		System.DateTime value = date;
		bool mode = date1904;
		int serial = (int) ExportHelper.ToSerialDate(value, mode);
		return serial;
	}

	/// <summary>
	/// Formats a label value with the style's format. On a category axis with the TimeScale
	/// setting, the value is treated as a serial day number. Convert.ToInt32 rounds it to the
	/// nearest integer before conversion to a date.
	/// </summary>
	internal static string FormatCellText(ValueAxis axis, object value)
	{
		string format = axis.bxrz().cbvf();
		string text;
		ChartArea area;
		System.DateTime date;
		bool linked = axis.bxrz().cbvo();
		text = string.Empty;
		area = axis.bxru();
		if (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory)
		{
			if (axis.aaxh() == AxisKind3.TimeScale) 
			{
				date = ToDateTime((double) System.Convert.ToInt32(value), axis.bxru().aded());
				if (format != string.Empty) 
				{
					// The formatted result is discarded. This call only tests whether the style
					// format throws, and if it does, the format is replaced by a pooled format
					// chosen by aaxg().
					try
					{
						NumberFormatter.muo(axis.bxru().adex(), date, format, area.aded());
					}
					catch
					{
						if (axis.aaxg() == DateUnit.Day) 
						{
							format = StringPool.Lookup(-187944789);
						}
						else if (axis.aaxg() == DateUnit.Month) 
						{
							format = StringPool.Lookup(-187824473);
						}
						else
						{
							format = StringPool.Lookup(-187825212);
						}
					}
				}
				else if (axis.aaxg() == DateUnit.Day) 
				{
					format = StringPool.Lookup(-187944789);
				}
				else if (axis.aaxg() == DateUnit.Month) 
				{
					format = StringPool.Lookup(-187824473);
				}
				else 
				{
					format = StringPool.Lookup(-187825212);
				}
				// Serial 60 is not converted through DateTime. The raw value is formatted instead,
				// and when the format contains 'd' a pooled substring is replaced.
				if (System.Convert.ToInt32(value) == 60)
				{
					text = NumberFormatter.muo(axis.bxru().adex(), value, format);
					if (format.IndexOf('d') >= 0 && text.IndexOf(StringPool.Lookup(-187769203)) >= 0) 
					{
						text = text.Replace(StringPool.Lookup(-187769203), StringPool.Lookup(-188059258));
					}
					return text;
				}
				text = NumberFormatter.muo(axis.bxru().adex(), date, format, area.aded());
				return text;
			}
		}
		// When bxrr is set, a non-null value is returned by ToString with no formatting.
		if (axis.bxrr && value != null)
		{
			return value.ToString();
		}
		text = CellRenderer3.FormatValue(axis.bxru().adex(), value, format, linked, area.aded());
		return text;
	}

	/// <summary>
	/// Returns first minus second in days, calendar months or years, ignoring the smaller fields.
	/// Example: first Mar 1 and second Feb 28 in the same year gives 1 month and 0 years.
	/// </summary>
	internal static int DiffUnits(DateUnit unit, int first, int second, bool date1904) 
	{
		System.DateTime firstDate = ToDateTime((double) first, date1904);
		System.DateTime secondDate = ToDateTime((double) second, date1904);
		int difference;
		if (unit == DateUnit.Day)
		{
			difference = first - second;
		}
		else if (unit == DateUnit.Month) 
		{
			difference = (firstDate.Year - secondDate.Year) * 12 + firstDate.Month - secondDate.Month;
		}
		else
		{
			difference = firstDate.Year - secondDate.Year;
		}
		return difference;
	}

	/// <summary>
	/// Same as DiffUnits, but adds one when first falls later inside its unit than second, so
	/// partial units count up. Example: first Mar 15 and second Jan 10 give 2 months, plus 1
	/// because 15 &gt; 10, for 3.
	/// </summary>
	internal static int DiffUnitsWhole(DateUnit unit, int first, int second, bool date1904) 
	{
		System.DateTime firstDate = ToDateTime((double) first, date1904);
		System.DateTime secondDate = ToDateTime((double) second, date1904);
		int difference;
		if (unit == DateUnit.Day) 
		{
			difference = first - second;
		}
		else if (unit == DateUnit.Month)
		{
			difference = (firstDate.Year - secondDate.Year) * 12 + firstDate.Month - secondDate.Month;
			if (firstDate.Day - secondDate.Day > 0) 
			{
				difference ++;
			}
		}
		else 
		{
			difference = firstDate.Year - secondDate.Year;
			// In years mode, a later month, or the same month with a later day, adds one year.
			if (firstDate.Month - secondDate.Month > 0 || (firstDate.Month == secondDate.Month && firstDate.Day - secondDate.Day > 0)) 
			{
				difference ++;
			}
		}
		return difference;
	}

	/// <summary>
	/// Moves a serial day number forward by count units and returns a serial number. A Day base
	/// with Day units adds count directly without any date conversion. A Month base treats both Day
	/// and Month units as months. Any other base always adds years.
	/// </summary>
	internal static int AddUnits(DateUnit baseUnit, DateUnit unit, int count, int serial, bool date1904) 
	{
		System.DateTime start = ToDateTime((double) serial, date1904);
		System.DateTime result;
		if (baseUnit == DateUnit.Day)
		{
			if (unit == DateUnit.Day) 
			{
				return serial + count;
			}
			else if (unit == DateUnit.Month) 
			{
				// AddMonths clamps to the target month's length. When start was the last day of
				// its month, the result is pushed to the last day of the target month. Example:
				// Feb 28 in a non-leap year plus 1 month gives Mar 28, which is moved to Mar 31.
				result = start.AddMonths(count);
				int daysInMonth = System.DateTime.DaysInMonth(start.Year, start.Month);
				if (start.Day == daysInMonth) 
				{
					daysInMonth = System.DateTime.DaysInMonth(result.Year, result.Month);
					if (daysInMonth > result.Day) 
					{
						result = result.AddDays(daysInMonth - result.Day);
					}
				}
			}
			else 
			{
				result = start.AddYears(count);
			}
		}
		else if (baseUnit == DateUnit.Month) 
		{
			if (unit == DateUnit.Month)
			{
				result = start.AddMonths(count);
			}
			else if (unit == DateUnit.Day || unit == DateUnit.Month) 
			{
				result = start.AddMonths(count);
			}
			else 
			{
				result = start.AddYears(count);
			}
		}
		else 
		{
			result = start.AddYears(count);
		}
		return ToSerialNumber(result, date1904);
	}

	/// <summary>
	/// Snaps a serial to the start of its unit. Day returns the serial unchanged, Month returns the
	/// first of the month, and any other unit returns January 1 of the year.
	/// </summary>
	internal static int StartOf(DateUnit unit, int serial, bool date1904) 
	{
		if (unit == DateUnit.Day) 
		{
			return serial;
		}
		if (unit == DateUnit.Month) 
		{
			System.DateTime date = ToDateTime((double) serial, date1904);
			return ToSerialNumber(new System.DateTime(date.Year, date.Month, 1), date1904);
		}
		return ToSerialNumber(new System.DateTime(ToDateTime((double) serial, date1904).Year, 1, 1), date1904);
	}

	/// <summary>
	/// Counts leaf nodes in the descriptor tree, and a node with a null or empty descriptor counts
	/// as 1. Example: children [leaf, node with 2 leaves] give 3. Drawing and measuring multiply
	/// this count by unitWidth to get a label's span.
	/// </summary>
	internal static int CountNodes(ValueHolderBase node)
	{
		int count = 0;
		if (node.GetDescriptor() == null || node.GetDescriptor().Count == 0) 
		{
			return 1;
		}
		int index = 0;
		while (index < node.GetDescriptor().Count) 
		{
			count += CountNodes(node.GetDescriptor()[index]);
			index ++;
		}
		return count;
	}

	/// <summary>
	/// Follows the first descriptor child downward until a point has a null descriptor, counting
	/// the steps. A point with no descriptor gives 0.
	/// </summary>
	private static int DepthOf(DataPoint point)
	{
		int depth = 0;
		while (point.GetDescriptor() != null) 
		{
			depth ++;
			point = (DataPoint) point.GetDescriptor()[0];
		}
		return depth;
	}

	/// <summary>
	/// Draws each level of grouped category labels. levelTop moves by gap plus the level's height,
	/// down when downward is true and up otherwise. Within a level, points are placed from start,
	/// each spanning CountNodes times unitWidth, and they advance leftward when aaxo() is set. A
	/// divider runs from lineTop to levelTop at each point's start and after the last point. Child
	/// dividers come from DrawSeries when the tick mode is not None.
	/// </summary>
	private static void DrawBarGroups(Canvas canvas, System.Collections.ArrayList[] levels, float start, float top, float gap, bool downward, ValueAxis axis, double unitWidth, TextStyle3 style, TextAlignment2 verticalAlignment, float lineTop, System.Drawing.Rectangle bounds, bool vertical) 
	{
		float position, levelTop, width;
		System.Collections.IList level;
		DataPoint point;
		int levelIndex, pointIndex;
		ChartArea area = style.GetHost().bxru();
		int rotation = 0;
		levelTop = top;
		for (levelIndex = 0; levelIndex < levels.Length; levelIndex++) 
		{
			level = levels[levelIndex];
			string text;
			float left, labelTop, longestLine, childBottom;
			System.Drawing.SizeF cellSize = new System.Drawing.SizeF(0, 0);
			// The cell splits bounds evenly among the level's points along the axis and takes half
			// of bounds across it. MeasureItems uses it as the wrapping limit.
			if (vertical) 
			{
				cellSize.Height = (float)bounds.Height / (float)level.Count;
				cellSize.Width = (float)bounds.Width * 0.5f;
			}
			else
			{
				cellSize.Width = (float)bounds.Width / (float)level.Count;
				cellSize.Height = (float)bounds.Height * 0.5f;
			}
			System.Drawing.Size levelSize = MeasureItems(canvas, level, rotation, style, cellSize, unitWidth);
			position = start;
			for (pointIndex = 0; pointIndex < level.Count; pointIndex++) 
			{
				point = (DataPoint) level[pointIndex];
				text = CellRenderer3.FormatValue(area.adex(), point.GetValue(), point.GetCaption(), point.GetVisible(), area.aded());
				width = (float)(CountNodes(point) * unitWidth);
				if (!axis.aaxo()) 
				{
					left = position;
				}
				else
				{
					left = position - width;
				}
				// Going downward, the label hangs below levelTop; otherwise it sits above
				// levelTop.
				labelTop = downward ? levelTop : levelTop - levelSize.Height;
				System.Drawing.RectangleF labelBounds = new System.Drawing.RectangleF(left, labelTop, width, levelSize.Height);
				longestLine = TextLayoutHelper.MeasureLongestLine(canvas, area.rno(), text, style.GetFont(), true);
				// Text wider than its span gets a box as wide as the cell, recentred on the span.
				// Example: span 30 and cell 80 move X left by 25 and set the width to 80.
				if (width < longestLine)
				{
					labelBounds.X -= (cellSize.Width - width) / 2;
					labelBounds.Width = cellSize.Width;
				}
				DrawTextInRect(canvas, System.Drawing.Rectangle.Round(labelBounds), text, rotation, style.GetFont(), style.GetColor(), TextAlignment2.Center, verticalAlignment);
				axis.bxrv().cbll(position, lineTop, position, levelTop);
				if (axis.aaxt() != TickMode.None)
				{
					// Child dividers reach past this level by one gap plus the level height.
					childBottom = downward ? levelTop + (gap + levelSize.Height) : levelTop - (gap + levelSize.Height);
					DrawSeries(canvas, point.GetDescriptor(), position, lineTop, childBottom, downward, axis, unitWidth);
				}
				if (!axis.aaxo()) 
				{
					position += width;
				}
				else
				{
					position -= width;
				}
			}
			axis.bxrv().cbll(position, lineTop, position, levelTop);
			if (downward) 
			{
				levelTop += gap + levelSize.Height;
			}
			else
			{
				levelTop -= gap + levelSize.Height;
			}
		}
	}

	/// <summary>
	/// Advances before drawing, so each divider marks the end of an item and the line at start is
	/// not redrawn. With aaxo() the positions run leftward.
	/// </summary>
	private static void DrawSeries(Canvas canvas, IItemList items, float start, float top, float bottom, bool downward, ValueAxis axis, double unitWidth) 
	{
		float position = start;
		for (int index = 0; index < items.Count; index++) 
		{
			float width = (float)(CountNodes((DataPoint) items[index]) * unitWidth);
			if (!axis.aaxo()) 
			{
				position += width;
			}
			else
			{
				position -= width;
			}
			axis.bxrv().cbll(position, top, position, bottom);
		}
	}

	/// <summary>
	/// Maps each of the four axis kinds to the matching axis of the chart area. Any other kind
	/// returns null.
	/// </summary>
	internal static ValueAxis SelectAxis(ValueAxis axis)
	{
		ValueAxis result = null;
		if (axis.aaxf() == AxisKind.Category) 
		{
			result = axis.bxru().addo();
		}
		else if (axis.aaxf() == AxisKind.SecondaryCategory) 
		{
			result = axis.bxru().addq();
		}
		else if (axis.aaxf() == AxisKind.Value) 
		{
			result = axis.bxru().adcl();
		}
		else if (axis.aaxf() == AxisKind.SecondaryValue) 
		{
			result = axis.bxru().adcn();
		}
		return result;
	}

	public static void DrawRotatedText(Canvas canvas, System.Drawing.Rectangle bounds, string text, int angle, FormattedItem item, System.Drawing.Font font, System.Drawing.Color color, TextAlignment2 horizontal, TextAlignment2 vertical, bool useRichText) 
	{
		DrawRotatedTextWithFormat(canvas, bounds, text, angle, item, font, color, horizontal, vertical, null, useRichText);
	}
			
	/// <summary>
	/// Draws on a copy of baseFormat, or on a new format, and disposes that copy on every path. At
	/// angle 0, TryDrawTextElement is tried first and plain drawing is used only when it returns
	/// false. At ±90 the origin moves to the box centre, is rotated by -angle, and the width and
	/// height are swapped so the box stays centred.
	/// </summary>
	public static void DrawRotatedTextWithFormat(Canvas canvas, System.Drawing.Rectangle bounds, string text, int angle, FormattedItem item, System.Drawing.Font font, System.Drawing.Color color, TextAlignment2 horizontal, TextAlignment2 vertical, System.Drawing.StringFormat baseFormat, bool useRichText)
	{
		System.Drawing.StringFormat format;
		if (baseFormat == null) 
		{
			format = new System.Drawing.StringFormat();
		}
		else
		{
			format = new System.Drawing.StringFormat(baseFormat);
		}
		format.Alignment = TextLayoutHelper.ToStringAlignment(horizontal);
		format.LineAlignment = TextLayoutHelper.ToStringAlignment(vertical);
		// MeasureTrailingSpaces is added to the flags, but the slanted-angle branch below
		// overwrites all flags with NoWrap.
		format.FormatFlags |= System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
		System.Drawing.Drawing2D.GraphicsState state = null;
		int absAngle = System.Math.Abs(angle);
		if (absAngle == 0) 
		{
			if (ExportHelper.TryDrawTextElement(canvas, text, bounds, item, font, color, horizontal, vertical, useRichText, ExportHelper.IsStrictNumber(text))) 
			{
				format.Dispose();
				return;
			}
			using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(color))
			{
				canvas.lpn(text, font, brush, bounds, format);
			}
			format.Dispose();
			return;
		}
		else if (absAngle == 90) 
		{
			state = canvas.lpx();
			canvas.lpt(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			canvas.lpn(-angle);
			bounds = new System.Drawing.Rectangle(- bounds.Height / 2, - bounds.Width / 2, bounds.Height, bounds.Width);
			if (!ExportHelper.TryDrawTextElement(canvas, text, bounds, item, font, color, horizontal, vertical, useRichText, ExportHelper.IsStrictNumber(text))) 
			{
				using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(color))
				{
					canvas.lpn(text, font, brush, bounds, format);
				}
			}
			canvas.lpn(state);
			format.Dispose();
			return;
		}
		else 
		{
			state = canvas.lpx();
			// For slanted text the measuring width is the box diagonal, so a 30 by 40 box measures
			// against 50. The text is then centred on the rotated origin at its measured size.
			double diagonal = System.Math.Sqrt(System.Math.Pow(bounds.Width, 2) + System.Math.Pow(bounds.Height, 2));
			format.FormatFlags = StringFormatFlags.NoWrap;
			System.Drawing.SizeF textSize = canvas.lpn(text, font, (int) diagonal, format);
			canvas.lpt(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			canvas.lpn(-angle);
			System.Drawing.RectangleF layout = new System.Drawing.RectangleF(-textSize.Width / 2, -textSize.Height / 2, textSize.Width, textSize.Height);
			if (!ExportHelper.TryDrawTextElement(canvas, text, System.Drawing.Rectangle.Round(layout), item, font, color, horizontal, vertical, useRichText, ExportHelper.IsStrictNumber(text))) 
			{
				using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(color))
				{
					canvas.lpn(text, font, brush, layout, format);
				}
			}
			canvas.lpn(state);
			format.Dispose();
		}
	}
	
	public static void DrawTextInRect(Canvas canvas, System.Drawing.Rectangle bounds, string text, int angle, System.Drawing.Font font, System.Drawing.Color color, TextAlignment2 horizontal, TextAlignment2 vertical) 
	{
		System.Drawing.RectangleF layout = new System.Drawing.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		DrawTextInRectF(canvas, layout, text, angle, font, color, horizontal, vertical);
	}

	/// <summary>
	/// Uses the same rotation geometry as DrawRotatedTextWithFormat on a GenericTypographic format,
	/// without the text-element path. At ±90 it adds ellipsis trimming.
	/// </summary>
	public static void DrawTextInRectF(Canvas canvas, System.Drawing.RectangleF bounds, string text, int angle, System.Drawing.Font font, System.Drawing.Color color, TextAlignment2 horizontal, TextAlignment2 vertical) 
	{
		System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
		format.Alignment = TextLayoutHelper.ToStringAlignment(horizontal);
		format.LineAlignment = TextLayoutHelper.ToStringAlignment(vertical);
		System.Drawing.Drawing2D.GraphicsState state = null;
		int absAngle = System.Math.Abs(angle);
		if (absAngle == 0) 
		{
			using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(color))
			{
				canvas.lpn(text, font, brush, bounds, format);
			}
			format.Dispose();
			return;
		}
		else if (absAngle == 90) 
		{
			state = canvas.lpx();
			canvas.lpt(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			canvas.lpn(-angle);
			bounds = new System.Drawing.RectangleF(- bounds.Height / 2, - bounds.Width / 2, bounds.Height, bounds.Width);
			format.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(color))
			{
				canvas.lpn(text, font, brush, bounds, format);
			}
			canvas.lpn(state);
			format.Dispose();
			return;
		}
		else 
		{
			state = canvas.lpx();
			double diagonal = System.Math.Sqrt(System.Math.Pow(bounds.Width, 2) + System.Math.Pow(bounds.Height, 2));
			format.FormatFlags = StringFormatFlags.NoWrap;
			System.Drawing.SizeF textSize = canvas.lpn(text, font, (int)diagonal, format);
			canvas.lpt(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			canvas.lpn(-angle);
			System.Drawing.RectangleF layout = new System.Drawing.RectangleF(- textSize.Width / 2, - textSize.Height / 2, textSize.Width, textSize.Height);
			using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(color))
			{
				canvas.lpn(text, font, brush, layout, format);
			}
			canvas.lpn(state);
			format.Dispose();
		}
	}

	/// <summary>
	/// Draws a label rotated about anchor, trimming it so its rotated footprint, w·cosθ + h·sinθ,
	/// fits within maxSize.Width. Otherwise the width is cut to (maxSize.Width − h·sinθ)/cosθ and
	/// the ellipsis trims the text. Example: angle 0, width 120, max 100 gives 100. Bottom
	/// placement with a positive angle, or Top placement with a negative one, right-aligns the text
	/// so it ends at the anchor. Left and Right placements shift by sideOffset.
	/// </summary>
	[Toggle(true)]
	internal static void DrawAngledLabel(Canvas canvas, ChartArea area, string text, System.Drawing.PointF anchor, System.Drawing.SizeF maxSize, int angle, System.Drawing.Font font, System.Drawing.Color color, LabelPlacement placement)
	{
		float textWidth;
		System.Drawing.StringFormat format;
		double radians;
		float offsetY, offsetX, sideOffset;
		System.Drawing.Drawing2D.GraphicsState state = canvas.lpx();
		System.Drawing.Brush brush = new System.Drawing.SolidBrush(color);
		format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
		format.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
		System.Drawing.RectangleF layout;
		System.Drawing.SizeF textSize;
		using (System.Drawing.StringFormat measureFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic))
		{
			textSize = canvas.lpn(text, font, anchor, measureFormat);
		}
		radians = System.Math.Abs(angle) / 180d * System.Math.PI;
		float rotatedWidth = (float)(textSize.Width * System.Math.Cos(radians) + textSize.Height * System.Math.Sin(radians));
		if (rotatedWidth <= maxSize.Width)
		{
			textWidth = textSize.Width;
		}
		else
		{
			textWidth = (float) ((maxSize.Width - textSize.Height * System.Math.Sin(radians)) / System.Math.Cos(radians));
		}
		// The offsets are fractions of the text height: 0.4h·sinθ sideways, 0.4h·cosθ vertically
		// and 0.1h along the baseline.
		sideOffset = (float) (textSize.Height * 0.8 * System.Math.Sin(radians)) / 2;
		offsetY = (float) (textSize.Height * 0.8 * System.Math.Cos(radians)) / 2;
		offsetX = textSize.Height * 0.1f;
		canvas.lpt(anchor.X, anchor.Y);
		canvas.lpn(-angle);
		layout = System.Drawing.RectangleF.Empty;
		if (placement == LabelPlacement.Bottom) 
		{
			if (angle > 0) 
			{
				layout = new System.Drawing.RectangleF(- textWidth, 0, textWidth, textSize.Height);
				format.Alignment = System.Drawing.StringAlignment.Far;
				canvas.lpt(-offsetX, offsetY);
			}
			else
			{
				layout = new System.Drawing.RectangleF(0, 0, textWidth, textSize.Height);
				format.Alignment = System.Drawing.StringAlignment.Near;
				canvas.lpt(offsetX, offsetY);
			}
			layout.Y -= textSize.Height / 2;
		}
		else if (placement == LabelPlacement.Top) 
		{
			if (angle < 0) 
			{
				layout = new System.Drawing.RectangleF(- textWidth, 0, textWidth, textSize.Height);
				format.Alignment = System.Drawing.StringAlignment.Far;
				canvas.lpt(-offsetX, -offsetY);
			}
			else
			{
				layout = new System.Drawing.RectangleF(0, 0, textWidth, textSize.Height);
				format.Alignment = System.Drawing.StringAlignment.Near;
				canvas.lpt(offsetX, -offsetY);
			}
			layout.Y -= textSize.Height / 2;
		}
		else if (placement == LabelPlacement.Left) 
		{
			layout = new System.Drawing.RectangleF(- textWidth, - textSize.Height / 2, textWidth, textSize.Height);
			format.Alignment = System.Drawing.StringAlignment.Far;
			canvas.lpt(-sideOffset, 0);
		}
		else 
		{
			layout = new System.Drawing.RectangleF(0, - textSize.Height / 2, textWidth, textSize.Height);
			format.Alignment = System.Drawing.StringAlignment.Near;
			canvas.lpt(sideOffset, 0);
		}
		// The layout box gets 3 units of extra height and 1 of extra width before drawing.
		layout.Height += 3;
		layout.Width += 1;
		canvas.lpn(text, font, brush, layout, format);
		canvas.lpn(state);
		brush.Dispose();
		format.Dispose();
	}

	/// <summary>
	/// Places the label like DrawAngledLabel but never trims its width. Every placement uses one
	/// baseline shift of h·sinθ/2. The text is split into runs with the style's cbvn() and cbvd()
	/// and rendered centred by TextLayoutEngine3 inside a box padded by 3 and 5. Canvas state is
	/// restored at the end.
	/// </summary>
	[Toggle(true)]
	internal static void DrawAngledLabelWithBorder(Canvas canvas, ChartArea area, string text, System.Drawing.PointF anchor, System.Drawing.SizeF maxSize, int angle, System.Drawing.Font font, System.Drawing.Color color, LabelPlacement placement, TextStyle3 style)
	{
		float textWidth;
		System.Drawing.StringFormat format;
		float offset;
		double radians;
		TextAlignmentSettings alignment;
		ItemList6 runs;
		System.Drawing.Drawing2D.GraphicsState state = canvas.lpx();
		format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
		format.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
		System.Drawing.RectangleF layout;
		bool numeric;
		System.Drawing.SizeF textSize = canvas.lpn(text, font, anchor, new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic));
		radians = System.Math.Abs(angle) / 180d * System.Math.PI;
		textWidth = textSize.Width;
		offset = (float) (textSize.Height * System.Math.Sin(radians)) / 2;
		canvas.lpt(anchor.X, anchor.Y);
		canvas.lpn(-angle);
		layout = System.Drawing.RectangleF.Empty;
		if (placement == LabelPlacement.Bottom) 
		{
			if (angle > 0) 
			{
				layout = new System.Drawing.RectangleF(- textWidth, 0, textWidth, textSize.Height);
				format.Alignment = System.Drawing.StringAlignment.Far;
				canvas.lpt(-offset, 0);
			}
			else
			{
				layout = new System.Drawing.RectangleF(0, 0, textWidth, textSize.Height);
				format.Alignment = System.Drawing.StringAlignment.Near;
				canvas.lpt(offset, 0);
			}
			layout.Y -= textSize.Height / 2;
		}
		else if (placement == LabelPlacement.Top) 
		{
			if (angle < 0) 
			{
				layout = new System.Drawing.RectangleF(- textWidth, 0, textWidth, textSize.Height);
				format.Alignment = System.Drawing.StringAlignment.Far;
				canvas.lpt(-offset, 0);
			}
			else
			{
				layout = new System.Drawing.RectangleF(0, 0, textWidth, textSize.Height);
				format.Alignment = System.Drawing.StringAlignment.Near;
				canvas.lpt(offset, 0);
			}
			layout.Y -= textSize.Height / 2;
		}
		else if (placement == LabelPlacement.Left) 
		{
			layout = new System.Drawing.RectangleF(- textWidth, - textSize.Height / 2, textWidth, textSize.Height);
			format.Alignment = System.Drawing.StringAlignment.Far;
			canvas.lpt(-offset, 0);
		}
		else 
		{
			layout = new System.Drawing.RectangleF(0, - textSize.Height / 2, textWidth, textSize.Height);
			format.Alignment = System.Drawing.StringAlignment.Near;
			canvas.lpt(offset, 0);
		}
		layout.Height += 3;
		layout.Width += 5;
		numeric = ExportHelper.IsStrictNumber(text);
		System.Collections.ArrayList textRuns = ExportHelper.SplitTextIntoRuns(text, style.cbvn(), style.cbvd(), false);
		runs = new ItemList6();
		ExportHelper.DrawRuns(textRuns, runs, style.GetFont(), color, new CellStyleData());
		alignment = new TextAlignmentSettings();
		alignment.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(TextAlignment2.Center));
		alignment.VerticalAlignment(TextLayoutHelper.ToStringAlignment(TextAlignment2.Center));
		new TextLayoutEngine3(layout, alignment, runs, style.GetFont(), numeric, true)
		{
			styleSource = (object)style.cbvd() as FormattedItem,
			fontUsageSink = style.GetHost().bxru().adfa().bnfe()
		}
		.Render(canvas, style.GetHost().bxru().rno());
		canvas.lpn(state);
	}

	/// <summary>
	/// Does nothing when addl().becc() is set or adcw() is not negative. When addo()'s aaya()
	/// equals its aaxi(), both adcl and adds get aaww(None) and aawz(false). Otherwise only
	/// aaww(None) is applied, and only when adcl's aayb() is Low or addo().aaxo() is false.
	/// </summary>
	internal static void UpdateAxisLines(ChartArea area)
	{
		if (area.addl().becc()) 
		{
			return;
		}
		bool sameCrossing = false;
		if (area.addo().aaya() == area.addo().aaxi()) 
		{
			sameCrossing = true;
		}
		if (area.adcw() < 0) 
		{
			if (sameCrossing) 
			{
				area.adcl().aaww(AxisKind2.None);
				area.adds().aaww(AxisKind2.None);
				area.adcl().aawz(false);
				area.adds().aawz(false);
			}
			else 
			{
				if (area.adcl().aayb() == AxisKind2.Low || !area.addo().aaxo()) 
				{
					area.adcl().aaww(AxisKind2.None);
					area.adds().aaww(AxisKind2.None);
				}
			}
		}
	}
}
