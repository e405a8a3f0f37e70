/*
 * Lays out and draws chart axis labels. It decides a category label interval from gaps of empty
 * labels, decides whether labels are shown or rotated, measures label sets and end-tick margins,
 * and formats tick values, with a date path built on serial-number arithmetic. It also draws
 * multi-level category labels with separator lines, and draws rotated text and axis titles. Every
 * drawing method here that translates the canvas takes a GraphicsState from canvas.lpx() first and
 * hands it back to canvas.lpn afterwards, so the transforms end with the call.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct AxisPainter
{
	/// <summary>
	/// Picks the label list and flag by axis kind (kind 0 uses one set, any other kind the second).
	/// It returns 1 when the flag is off, when there is a single label, when any computed interval
	/// is 1 or less, or when no interval is found. Empty labels before the first non-empty one
	/// count as leading and later ones add to trailing. At each later non-empty label m =
	/// min(leading, trailing/2), both become m, and 2m+1 goes through ExportHelper.RoundToInt.
	/// Example: "A","","","B","","","C" gives leading 100, then m=min(100,1)=1 and interval 3, then
	/// trailing 3 and m=min(1,1.5)=1 again, so it returns 3.
	/// </summary>
	private static int ComputeLabelInterval(Axis2 axis)
	{
		float leading, trailing;
		ChartContext context = axis.bnuk();
		int index;
		ArrayList labels;
		int interval, minInterval;
		bool enabled = false;
		if ((int)axis.aaxf() == 0)
		{
			labels = context.axnq().azfl();
			context.axnq().azfn();
			enabled = context.axnq().azff;
		}
		else
		{
			labels = context.axnq().azfm();
			context.axnq().azfp();
			enabled = context.axnq().azfg;
		}
		if (!enabled)
		{
			return 1;
		}
		if (labels.Count == 1)
		{
			return 1;
		}
		interval = 1;
		minInterval = int.MaxValue;
		leading = 0f;
		trailing = 0f;
		bool inLeading = true;
		for (index = 0; index < labels.Count; index++)
		{
			StyleNode node = (StyleNode)labels[index];
			if (node.GetValue() == null || node.GetValue().Equals(string.Empty))
			{
				if (inLeading)
				{
					leading += 1f;
				}
				else
				{
					trailing += 1f;
				}
			}
			else if (inLeading)
			{
				if (index == 0)
				{
					leading = 100f;
				}
				if (leading > 0f)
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
					trailing = 100f;
				}
				// Trailing is not reset to zero here, so later empty labels keep adding to m
				// rather than starting again from 0.
				trailing = ((!(leading < trailing / 2f)) ? (trailing / 2f) : leading);
				leading = trailing;
				interval = ExportHelper.RoundToInt((double)(leading + 1f + trailing));
				if (interval <= 1)
				{
					return 1;
				}
				if (interval < minInterval)
				{
					minInterval = interval;
				}
			}
		}
		if (minInterval != int.MaxValue)
		{
			// The smallest interval over all non-empty labels wins.
			return minInterval;
		}
		return 1;
	}

	/// <summary>
	/// Returns false when aaxp() is false or aayb() is 3. Axis kinds 1 and 3, and chart types 60
	/// and 12, always give true. Otherwise the result is true only when aaxb() is false, the style
	/// value cbvi() is 0, and the chart type is neither 57 nor 59.
	/// </summary>
	internal static bool ShouldShowLabel(Axis2 axis, ChartSeries3 series)
	{
		if (!axis.aaxp() || axis.aayb() == (AxisKind2)3)
		{
			return false;
		}
		if (axis.aaxf() == (AxisKind)1 || axis.aaxf() == (AxisKind)3 || series.bwyz() == (ChartType2)60 || series.bwyz() == (ChartType2)12)
		{
			return true;
		}
		if (!axis.aaxb() && axis.bnup().cbvi() == 0 && series.bwyz() != (ChartType2)57 && series.bwyz() != (ChartType2)59)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shares the first guard with ShouldShowLabel and returns false whenever that method returns
	/// true. It returns true only for axis kinds 0 or 2 when aaxb() is set, the chart type is not
	/// 57 or 59, and cbvi() is neither 0 nor ±90.
	/// </summary>
	internal static bool ShouldRotateLabel(Axis2 axis, ChartSeries3 series)
	{
		if (!axis.aaxp() || axis.aayb() == (AxisKind2)3)
		{
			return false;
		}
		if (ShouldShowLabel(axis, series))
		{
			return false;
		}
		if ((int)axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2)
		{
			if (axis.aaxb() && series.bwyz() != (ChartType2)57 && series.bwyz() != (ChartType2)59 && Math.Abs(axis.bnup().cbvi()) != 90 && axis.bnup().cbvi() != 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Width and height maxima are tracked separately, so they may come from different items; an
	/// empty list gives 0×0. The 4-unit widening applies to the local SizeF copy only, because
	/// SizeF is a value type.
	/// </summary>
	private static Size MeasureLabelSet(Canvas canvas, IList items, int rotation, LabelStyle2 style, SizeF available)
	{
		int index, maxWidth, maxHeight;
		StyleNode node;
		ChartContext context = style.omg().bnuk();
		available.Width += 4f;
		maxWidth = 0;
		maxHeight = 0;
		for (index = 0; index < items.Count; index++)
		{
			node = (StyleNode)items[index];
			string text = CellRenderer.FormatValue(style.omg().bnuk().adex(), node.GetValue(), node.GetCaption(), node.GetVisible(), context.aded());
			Size size = TextMeasurer3.MeasureWrapped(canvas, text, rotation, style.omi(), available, (TextAlignment2)1, (TextAlignment2)1, context.rno());
			if (size.Width > maxWidth)
			{
				maxWidth = size.Width;
			}
			if (size.Height > maxHeight)
			{
				maxHeight = size.Height;
			}
		}
		return new Size(maxWidth, maxHeight);
	}

	/// <summary>
	/// Measures only the first and last tick values in aaur and stores half their size as the axis
	/// end margins in aauz and aava. An empty aaur leaves both margins at 0. With a single tick,
	/// both the first and the last branch apply to that one label.
	/// </summary>
	internal static void LayoutAxisLabels(Canvas canvas, Axis2 axis, ChartSeries3 series, bool horizontal)
	{
		if (axis.aayb() == (AxisKind2)3)
		{
			return;
		}
		int index;
		DataPoint2 point;
		int startMargin, endMargin;
		LabelStyle2 style;
		string text;
		ChartContext context = axis.bnuk();
		// The number format and the source-linked flag come from the series' first data point.
		// When that point is null, the format is empty and source-linked defaults to true.
		point = series.bwyn().afqb(0);
		series.bwyz();
		style = axis.bnup();
		string numberFormat = ((point != null) ? point.bnry() : string.Empty);
		bool useSeriesFormat;
		double value;
		bool sourceLinked = ((point != null) ? point.bnrz() : true);
		useSeriesFormat = false;
		if (style.cbvg() && point != null)
		{
			useSeriesFormat = true;
		}
		startMargin = 0;
		endMargin = 0;
		for (index = 0; index < axis.aaur.Count; index++)
		{
			if (index == 0 || index == axis.aaur.Count - 1)
			{
				text = string.Empty;
				// Tick values are scaled by 10 to the power abob() before formatting, so the
				// measured text matches the displayed, scaled value.
				value = (double)axis.aaur[index] * Math.Pow(10.0, axis.bnur().abob());
				if (useSeriesFormat)
				{
					if (axis.aays())
					{
						numberFormat = StringPool.Lookup(-187824775);
					}
					text = CellRenderer.FormatValue(axis.bnuk().adex(), value, numberFormat, sourceLinked, context.aded());
				}
				else
				{
					text = FormatLabelText(axis, value);
				}
				Size textSize = TextMeasurer3.MeasureWrapped(axis.bnuk().rnj(), text, style.cbvi(), style.omi(), new SizeF(axis.bnuk().axnr().akvj.Width, axis.bnuk().axnr().akvj.Height), (TextAlignment2)1, (TextAlignment2)1, context.rno());
				if (index == 0)
				{
					if (horizontal)
					{
						// On a horizontal axis the first label sets the end margin and the last
						// label sets the start margin. Example: a first label 40 wide and a last
						// label 30 wide give end 20 and start 15.
						endMargin = textSize.Width / 2;
					}
					else
					{
						startMargin = textSize.Height / 2;
					}
				}
				if (index == axis.aaur.Count - 1)
				{
					if (horizontal)
					{
						startMargin = textSize.Width / 2;
					}
					else
					{
						endMargin = textSize.Height / 2;
					}
				}
			}
		}
		// When aaxo() is set, the two margins are exchanged. In the example above that yields
		// start 20 and end 15.
		if (axis.aaxo())
		{
			int swap = startMargin;
			startMargin = endMargin;
			endMargin = swap;
		}
		axis.aauz = startMargin;
		axis.aava = endMargin;
	}

	internal static DateTime ToDateTime(double serial, bool date1904)
	{
		return ExportHelper.ToDateTimeFromSerial(serial, date1904);
	}

	/// <summary>
	/// The serial returned by ExportHelper is cast to int, so any fraction of a day is dropped.
	/// </summary>
	internal static int ToSerialNumber(DateTime date, bool date1904)
	{
		return (int)ExportHelper.ToSerialDate(date, date1904);
	}

	/// <summary>
	/// Date axes (kind 0 or 2 with aaxh() equal to 2) go through the date path; every other axis
	/// uses CellRenderer.FormatValue with the style's source-linked flag.
	/// </summary>
	internal static string FormatLabelText(Axis2 axis, object value)
	{
		string format = axis.bnup().cbvf();
		string result;
		ChartContext context;
		DateTime date;
		bool sourceLinked = axis.bnup().cbvo();
		bool date1904 = axis.bnuk().aded();
		result = string.Empty;
		context = axis.bnuk();
		if (((int)axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2) && axis.aaxh() == (AxisKind3)2)
		{
			// Precondition: value.ToString() must parse as an int, otherwise int.Parse throws.
			date = ToDateTime((double)int.Parse(value.ToString()), axis.bnuk().aded());
			if (format != string.Empty)
			{
				try
				{
					// This call's result is discarded; it only tests the configured format. If it
					// throws, the catch replaces the format with a pool format chosen by the date
					// unit (1, 2 or other).
					NumberFormatter.muo(axis.bnuk().adex(), date, format, context.aded());
				}
				catch
				{
					if (axis.aaxg() == (DateUnit)1)
					{
						format = StringPool.Lookup(-187944789);
					}
					else if (axis.aaxg() == (DateUnit)2)
					{
						format = StringPool.Lookup(-187824473);
					}
					else
					{
						format = StringPool.Lookup(-187825212);
					}
				}
			}
			else if (axis.aaxg() == (DateUnit)1)
			{
				format = StringPool.Lookup(-187944789);
			}
			else if (axis.aaxg() == (DateUnit)2)
			{
				format = StringPool.Lookup(-187824473);
			}
			else
			{
				format = StringPool.Lookup(-187825212);
			}
			// Serial 60 is formatted from the raw value instead of the converted DateTime. When
			// the format contains 'd', one pool substring in the result is replaced by another.
			if (Convert.ToInt32(value) == 60)
			{
				result = NumberFormatter.muo(axis.bnuk().adex(), value, format);
				if (format.IndexOf('d') >= 0 && result.IndexOf(StringPool.Lookup(-187769203)) >= 0)
				{
					result = result.Replace(StringPool.Lookup(-187769203), StringPool.Lookup(-188059258));
				}
			}
			else
			{
				result = NumberFormatter.muo(axis.bnuk().adex(), date, format, date1904);
			}
		}
		else
		{
			result = CellRenderer.FormatValue(axis.bnuk().adex(), value, format, sourceLinked, context.aded());
		}
		return result;
	}

	/// <summary>
	/// Unit 1 subtracts the serials directly. Unit 2 counts calendar months and ignores days, so
	/// Jan 31 to Feb 1 is 1. Any other unit counts calendar years only.
	/// </summary>
	internal static int DateDifference(DateUnit unit, int end, int start, bool date1904)
	{
		DateTime endDate = ToDateTime(end, date1904);
		DateTime startDate = ToDateTime(start, date1904);
		int difference;
		if (unit == (DateUnit)1)
		{
			difference = end - start;
		}
		else if (unit == (DateUnit)2)
		{
			difference = (endDate.Year - startDate.Year) * 12 + endDate.Month - startDate.Month;
		}
		else
		{
			difference = endDate.Year - startDate.Year;
		}
		return difference;
	}

	/// <summary>
	/// Works like DateDifference but counts a started period as a whole one. Example for months:
	/// Jan 15 to Mar 20 is 2, plus 1 because day 20 is after day 15, giving 3, while Jan 15 to Mar
	/// 10 stays 2. For years it adds 1 when the end month is later, or the month is the same and
	/// the day is later.
	/// </summary>
	internal static int CountFullPeriods(DateUnit unit, int end, int start, bool date1904)
	{
		DateTime endDate = ToDateTime(end, date1904);
		DateTime startDate = ToDateTime(start, date1904);
		int count;
		if (unit == (DateUnit)1)
		{
			count = end - start;
		}
		else if (unit == (DateUnit)2)
		{
			count = (endDate.Year - startDate.Year) * 12 + endDate.Month - startDate.Month;
			if (endDate.Day - startDate.Day > 0)
			{
				count++;
			}
		}
		else
		{
			count = endDate.Year - startDate.Year;
			if (endDate.Month - startDate.Month > 0 || (endDate.Month == startDate.Month && endDate.Day - startDate.Day > 0))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The step unit only counts when it is not coarser than allowed by the base. With base 1,
	/// steps 1, 2 and other add days, months or years. With base 2, step 2 adds months and any
	/// other step adds years. Any other base always adds years. DateTime.AddMonths clamps to the
	/// month's last day, so Jan 31 plus one month lands on the end of February.
	/// </summary>
	internal static int AddPeriods(DateUnit baseUnit, DateUnit stepUnit, int count, int start, bool date1904)
	{
		DateTime startDate = ToDateTime(start, date1904);
		DateTime result;
		if (baseUnit == (DateUnit)1)
		{
			if (stepUnit == (DateUnit)1)
			{
				result = startDate.AddDays(count);
			}
			else if (stepUnit == (DateUnit)2)
			{
				result = startDate.AddMonths(count);
			}
			else
			{
				result = startDate.AddYears(count);
			}
		}
		else if (baseUnit == (DateUnit)2)
		{
			if (stepUnit == (DateUnit)2)
			{
				result = startDate.AddMonths(count);
			}
			else
			{
				result = startDate.AddYears(count);
			}
		}
		else
		{
			result = startDate.AddYears(count);
		}
		return ToSerialNumber(result, date1904);
	}

	/// <summary>
	/// Snaps a serial back to its period start. Unit 1 returns it unchanged, unit 2 returns the
	/// first of its month, and any other unit returns January 1 of its year.
	/// </summary>
	internal static int GetPeriodStart(DateUnit unit, int serial, bool date1904)
	{
		if (unit == (DateUnit)1)
		{
			return serial;
		}
		if (unit == (DateUnit)2)
		{
			DateTime date = ToDateTime(serial, date1904);
			return ToSerialNumber(new DateTime(date.Year, date.Month, 1), date1904);
		}
		return ToSerialNumber(new DateTime(ToDateTime(serial, date1904).Year, 1, 1), date1904);
	}

	/// <summary>
	/// Counts descendants that have no children, recursively. A node whose descriptor is null or
	/// empty counts as 1 itself. Example: children [leaf, node with two leaves] give 3.
	/// </summary>
	internal static int CountLeafItems(StyleNode node)
	{
		int count = 0;
		if (node.GetDescriptor() == null || node.GetDescriptor().Count == 0)
		{
			return 1;
		}
		int index = 0;
		while (index < node.GetDescriptor().Count)
		{
			StyleNode child = (StyleNode)node.GetDescriptor()[index];
			count += CountLeafItems(child);
			index++;
		}
		return count;
	}

	/// <summary>
	/// Follows only the first child at each level, counting steps until it reaches a node whose
	/// descriptor is null.
	/// </summary>
	private static int GetDepth(StyleNode node)
	{
		int depth = 0;
		while (node.GetDescriptor() != null)
		{
			depth++;
			node = (StyleNode)node.GetDescriptor()[0];
		}
		return depth;
	}

	/// <summary>
	/// Draws one row per entry of levels, moving levelTop by spacing plus that row's tallest label,
	/// downward or upward. Every item in a row is given the row's largest measured size, with
	/// rotation fixed at 0, so labels line up. Each item spans CountLeafItems × unitWidth along the
	/// axis, and its label is centered on that span. Example: position 100, 3 leaves, unitWidth 20
	/// and max width 30 give textLeft 100+30−15 = 115, and the next position is 160.
	/// </summary>
	private static void DrawLabalraRexs(Canvas canvas, ArrayList[] levels, float start, float top, float spacing, bool downward, Axis2 axis, double unitWidth, LabelStyle2 style, TextAlignment2 lineAlignment, float lineTop, Rectangle bounds, bool vertical)
	{
		float position, levelTop;
		IList items;
		StyleNode node;
		int level, itemIndex;
		float itemWidth;
		int rotation = 0;
		levelTop = top;
		ChartContext context = axis.bnuk();
		for (level = 0; level < levels.Length; level++)
		{
			items = levels[level];
			string text;
			float textTop, childTop;
			SizeF available = new SizeF(0f, 0f);
			if (vertical)
			{
				// The per-item space is an even share of the bounds along the axis and half the
				// bounds across it.
				available.Height = (float)bounds.Height / (float)items.Count;
				available.Width = (float)bounds.Width * 0.5f;
			}
			else
			{
				available.Width = (float)bounds.Width / (float)items.Count;
				available.Height = (float)bounds.Height * 0.5f;
			}
			Size maxSize = MeasureLabelSet(canvas, items, rotation, style, available);
			position = start;
			for (itemIndex = 0; itemIndex < items.Count; itemIndex++)
			{
				node = (StyleNode)items[itemIndex];
				text = CellRenderer.FormatValue(axis.bnuk().adex(), node.GetValue(), node.GetCaption(), node.GetVisible(), context.aded());
				itemWidth = (float)((double)CountLeafItems(node) * unitWidth);
				float textLeft;
				if (!axis.aaxo())
				{
					textLeft = position + itemWidth / 2f - maxSize.Width / 2;
				}
				else
				{
					// With aaxo() set, positions run backwards, so the span lies before position
					// and the label is centered at position − itemWidth/2.
					textLeft = position - itemWidth / 2f - maxSize.Width / 2;
				}
				textTop = ((!downward) ? (levelTop - (float)maxSize.Height) : levelTop);
				RectangleF textRect = new RectangleF(textLeft, textTop, maxSize.Width, maxSize.Height);
				DrawRotatedText(canvas, Rectangle.Round(textRect), text, rotation, style.omi(), style.omk(), (TextAlignment2)1, lineAlignment);
				// A separator at the item's leading edge spans from lineTop to the row top.
				ShapeDrawing2.FillRegion(canvas, position, lineTop, position, levelTop, axis.bnul());
				if (axis.aaxt() != (TickMode)2)
				{
					// Child separators reach past this row's label by spacing plus its height.
					// They are skipped when aaxt() is 2.
					childTop = ((!downward) ? (levelTop - (spacing + (float)maxSize.Height)) : (levelTop + (spacing + (float)maxSize.Height)));
					DrawLabelBranch(canvas, node.GetDescriptor(), position, lineTop, childTop, downward, axis, unitWidth);
				}
				if (!axis.aaxo())
				{
					position += itemWidth;
				}
				else
				{
					position -= itemWidth;
				}
			}
			// Closes the row with a separator at the trailing edge of the last item.
			ShapeDrawing2.FillRegion(canvas, position, lineTop, position, levelTop, axis.bnul());
			if (downward)
			{
				levelTop += spacing + (float)maxSize.Height;
			}
			else
			{
				levelTop -= spacing + (float)maxSize.Height;
			}
		}
	}

	/// <summary>
	/// Draws a separator after each child at its cumulative trailing edge. The leading edge at
	/// start is drawn by the caller. Example: start 100 and children of 1 and 2 leaves with
	/// unitWidth 20 draw lines at 120 and 160.
	/// </summary>
	private static void DrawLabelBranch(Canvas canvas, IItemList items, float start, float top, float bottom, bool downward, Axis2 axis, double unitWidth)
	{
		float position = start;
		for (int index = 0; index < items.Count; index++)
		{
			float width = (float)((double)CountLeafItems((StyleNode)items[index]) * unitWidth);
			if (!axis.aaxo())
			{
				position += width;
			}
			else
			{
				position -= width;
			}
			ShapeDrawing2.FillRegion(canvas, position, top, position, bottom, axis.bnul());
		}
	}

	/// <summary>
	/// Maps axis kinds 0, 2, 1 and 3 to four context axes; any other kind returns null.
	/// </summary>
	internal static Axis2 GetAxisForPosition(Axis2 axis)
	{
		Axis2 result = null;
		if ((int)axis.aaxf() == 0)
		{
			result = axis.bnuk().axns();
		}
		else if (axis.aaxf() == (AxisKind)2)
		{
			result = axis.bnuk().axnt();
		}
		else if (axis.aaxf() == (AxisKind)1)
		{
			result = axis.bnuk().axnk();
		}
		else if (axis.aaxf() == (AxisKind)3)
		{
			result = axis.bnuk().axnl();
		}
		return result;
	}

	public static void DrawRotatedText(Canvas canvas, Rectangle bounds, string text, int rotation, Font font, Color color, TextAlignment2 horizontal, TextAlignment2 vertical)
	{
		DrawRotatedTextWithFormat(canvas, bounds, text, rotation, font, color, horizontal, vertical, null);
	}

	/// <summary>
	/// The base format is copied through the StringFormat copy constructor, so the caller's
	/// instance is not altered.
	/// </summary>
	public static void DrawRotatedTextWithFormat(Canvas canvas, Rectangle bounds, string text, int rotation, Font font, Color color, TextAlignment2 horizontal, TextAlignment2 vertical, StringFormat baseFormat)
	{
		StringFormat format;
		if (baseFormat == null)
		{
			format = new StringFormat();
		}
		else
		{
			format = new StringFormat(baseFormat);
		}
		format.Alignment = TextMeasurer3.ToStringAlignment(horizontal);
		format.LineAlignment = TextMeasurer3.ToStringAlignment(vertical);
		int angle;
		GraphicsState state = canvas.lpx();
		angle = Math.Abs(rotation);
		if (angle == 0)
		{
			using (SolidBrush brush = new SolidBrush(color))
			{
				canvas.lpn(text, font, brush, bounds, format);
			}
		}
		else if (angle == 90)
		{
			// For ±90, the text is drawn around the bounds' center after applying −rotation, in a
			// rectangle with width and height swapped so it covers the original bounds once
			// turned.
			canvas.lpt(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			canvas.lpn(-rotation);
			Rectangle rotated = new Rectangle(-bounds.Height / 2, -bounds.Width / 2, bounds.Height, bounds.Width);
			using (SolidBrush brush = new SolidBrush(color))
			{
				canvas.lpn(text, font, brush, rotated, format);
			}
		}
		else
		{
			// For other angles the text is measured on one line (NoWrap), limited to the bounds'
			// diagonal truncated to int, and centered on the rotation point. Example: 30×40 bounds
			// give a limit of 50.
			double diagonal = Math.Sqrt(Math.Pow(bounds.Width, 2.0) + Math.Pow(bounds.Height, 2.0));
			format.FormatFlags = StringFormatFlags.NoWrap;
			SizeF textSize = canvas.lpn(text, font, (int)diagonal, format);
			canvas.lpt(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			canvas.lpn(-rotation);
			RectangleF layout = new RectangleF(-textSize.Width / 2f, -textSize.Height / 2f, textSize.Width, textSize.Height);
			using (SolidBrush brush = new SolidBrush(color))
			{
				canvas.lpn(text, font, brush, layout, format);
			}
		}
		canvas.lpn(state);
		format.Dispose();
	}

	public static void DrawRotatedTextInRectangle(Canvas canvas, RectangleF bounds, string text, int rotation, Font font, Color color, TextAlignment2 horizontal, TextAlignment2 vertical)
	{
		// Rounds the bounds and uses the typographic path, not DrawRotatedText.
		DrawTypographicTextWithFormat(canvas, Rectangle.Round(bounds), text, rotation, font, color, horizontal, vertical, null);
	}

	public static void DrawTypographicText(Canvas canvas, Rectangle bounds, string text, int rotation, Font font, Color color, TextAlignment2 horizontal, TextAlignment2 vertical)
	{
		DrawTypographicTextWithFormat(canvas, bounds, text, rotation, font, color, horizontal, vertical, null);
	}

	public static void DrawTypographicTextWithFormat(Canvas canvas, Rectangle bounds, string text, int rotation, Font font, Color color, TextAlignment2 horizontal, TextAlignment2 vertical, StringFormat baseFormat)
	{
		// Starts from a copy of the base format, or of GenericTypographic when none is given. Then
		// it takes the same three angle branches as DrawRotatedTextWithFormat.
		StringFormat format = new StringFormat(baseFormat ?? StringFormat.GenericTypographic);
		format.Alignment = TextLayoutHelper.ToStringAlignment(horizontal);
		format.LineAlignment = TextLayoutHelper.ToStringAlignment(vertical);
		GraphicsState state = canvas.lpx();
		int angle = Math.Abs(rotation);
		if (angle == 0)
		{
			using (SolidBrush brush = new SolidBrush(color))
			{
				canvas.lpn(text, font, brush, bounds, format);
			}
		}
		else if (angle == 90)
		{
			canvas.lpt(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			canvas.lpn(-rotation);
			bounds = new Rectangle(-bounds.Height / 2, -bounds.Width / 2, bounds.Height, bounds.Width);
			using (SolidBrush brush = new SolidBrush(color))
			{
				canvas.lpn(text, font, brush, bounds, format);
			}
		}
		else
		{
			double diagonal = Math.Sqrt(Math.Pow(bounds.Width, 2.0) + Math.Pow(bounds.Height, 2.0));
			format.FormatFlags = StringFormatFlags.NoWrap;
			SizeF textSize = canvas.lpn(text, font, (int)diagonal, format);
			canvas.lpt(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			canvas.lpn(-rotation);
			RectangleF layout = new RectangleF(-textSize.Width / 2f, -textSize.Height / 2f, textSize.Width, textSize.Height);
			using (SolidBrush brush = new SolidBrush(color))
			{
				canvas.lpn(text, font, brush, layout, format);
			}
		}
		canvas.lpn(state);
		format.Dispose();
	}

	/// <summary>
	/// Measures the whole title first, then narrows its width so the rotated box fits size.Width.
	/// The horizontal extent of the rotated box is w·cos + h·sin; when that exceeds size.Width, the
	/// width is solved from size.Width = w·cos + h·sin. Example: rotation 0, a text width of 120
	/// and size.Width 100 give width 100, and EllipsisCharacter trimming shortens the text.
	/// </summary>
	internal static void DrawAxisTitle(Canvas canvas, string text, PointF origin, SizeF size, int rotation, Font font, Color color, LabelPlacement placement)
	{
		float width;
		GraphicsState state = canvas.lpx();
		SolidBrush brush = new SolidBrush(color);
		try
		{
			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			format.Trimming = StringTrimming.EllipsisCharacter;
			double angle = (double)Math.Abs(rotation) / 180.0 * Math.PI;
			SizeF textSize;
			using (StringFormat measureFormat = new StringFormat(StringFormat.GenericTypographic))
			{
				textSize = canvas.lpn(text, font, origin, measureFormat);
			}
			float extent = (float)(textSize.Width * Math.Cos(angle) + textSize.Height * Math.Sin(angle));
			if (extent <= size.Width)
			{
				width = textSize.Width;
			}
			else
			{
				width = (float)((size.Width - textSize.Height * Math.Sin(angle)) / Math.Cos(angle));
			}
			// Offsets are half of 0.8 × text height, split by sin and cos of the angle, and
			// padding is 10% of the height. They shift the title off the origin after rotation.
			float offsetX = (float)(textSize.Height * 0.8 * Math.Sin(angle)) / 2f;
			float offsetY = (float)(textSize.Height * 0.8 * Math.Cos(angle)) / 2f;
			float padding = textSize.Height * 0.1f;
			canvas.lpt(origin.X, origin.Y);
			canvas.lpn(-rotation);
			RectangleF layout = RectangleF.Empty;
			switch (placement)
			{
			// Placement 0 centers the text vertically on the origin. A positive rotation
			// right-aligns it to end at the origin, and any other rotation left-aligns it to start
			// there. Placement 3 mirrors this with the vertical offset negated and the test on
			// rotation < 0.
			case (LabelPlacement)0:
			{
				if (rotation > 0)
				{
					layout = new RectangleF(-width, 0f, width, textSize.Height);
					format.Alignment = StringAlignment.Far;
					canvas.lpt(-padding, offsetY);
				}
				else
				{
					layout = new RectangleF(0f, 0f, width, textSize.Height);
					format.Alignment = StringAlignment.Near;
					canvas.lpt(padding, offsetY);
				}
				layout.Y -= textSize.Height / 2f;
				break;
			}
			case (LabelPlacement)3:
			{
				if (rotation < 0)
				{
					layout = new RectangleF(-width, 0f, width, textSize.Height);
					format.Alignment = StringAlignment.Far;
					canvas.lpt(-padding, -offsetY);
				}
				else
				{
					layout = new RectangleF(0f, 0f, width, textSize.Height);
					format.Alignment = StringAlignment.Near;
					canvas.lpt(padding, -offsetY);
				}
				layout.Y -= textSize.Height / 2f;
				break;
			}
			// Placement 1 right-aligns the title to end at the origin. Any other placement
			// left-aligns it, and both are shifted along the rotated x axis by offsetX.
			case (LabelPlacement)1:
				layout = new RectangleF(-width, -textSize.Height / 2f, width, textSize.Height);
				format.Alignment = StringAlignment.Far;
				canvas.lpt(-offsetX, 0f);
				break;
			default:
				layout = new RectangleF(0f, -textSize.Height / 2f, width, textSize.Height);
				format.Alignment = StringAlignment.Near;
				canvas.lpt(offsetX, 0f);
				break;
			}
			layout.Height += 3f;
			canvas.lpn(text, font, brush, layout, format);
			format.Dispose();
		}
		finally
		{
			((IDisposable)brush).Dispose();
		}
		canvas.lpn(state);
	}

	/// <summary>
	/// Does nothing when becc() is true or adcw() is not negative. When axns() has aaya() equal to
	/// aaxi(), both axnk() and axnu() get aaww(3) and aawz(false). Otherwise they get aaww(3) only
	/// when axnk().aayb() is 1.
	/// </summary>
	internal static void ResetAxisVisibility(ChartContext context)
	{
		if (context.axnr().becc())
		{
			return;
		}
		bool sameCrossing = false;
		if (context.axns().aaya() == context.axns().aaxi())
		{
			sameCrossing = true;
		}
		if (context.adcw() < 0)
		{
			if (sameCrossing)
			{
				context.axnk().aaww((AxisKind2)3);
				context.axnu().aaww((AxisKind2)3);
				context.axnk().aawz(false);
				context.axnu().aawz(false);
			}
			else if (context.axnk().aayb() == (AxisKind2)1)
			{
				context.axnk().aaww((AxisKind2)3);
				context.axnu().aaww((AxisKind2)3);
			}
		}
	}
}
