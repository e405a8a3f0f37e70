using System;

/// <summary>
/// Calculates the dimensions of time based axes.
/// </summary>
internal sealed class DateAxisScaling : AxisDefinition
{
	internal DateAxisScaling(ZenbeMex.Drawing.Charts.ChartAxis axis)
		: base (axis)
	{
	}

	/// <summary>
	/// Adds the number of provided units to a DateTime value.
	/// Can raise exceptions for overflow or underflow of DateTime values or
	/// out of range number arguments - avoid by checking Min and Max DateTime values.
	/// </summary>
	/// <param name="date">Date time value to add units to.</param>
	/// <param name="count">The increment in units.</param>
	/// <param name="unit">Chart time unit.</param>
	/// <returns>A new date time value as an increment of time units added to the specified date time value.</returns>
	internal static DateTime AddTimeUnits(DateTime date, double count, ZenbeMex.Drawing.Charts.AxisTimeUnit unit)
	{
		switch (unit)
		{
			case ZenbeMex.Drawing.Charts.AxisTimeUnit.Days:
				return date.AddDays(count);
			case ZenbeMex.Drawing.Charts.AxisTimeUnit.Months:
			default:
				// A month-end date stays at month end: step to the first of the next month, add
				// months, then step back one day. For example, Jan 31 plus 1 month gives Feb 28 or
				// 29, and Feb 28 in a non-leap year plus 1 month gives Mar 31.
				if (date.Day == DateTime.DaysInMonth(date.Year, date.Month))
				{
					DateTime next = date.AddDays(1);
					next = next.AddMonths((int)count);
					return next.AddDays(-1);
				}
				else
				{
					return date.AddMonths((int)count);
				}
			// Years is never reached, because Months shares the default label and returns first.
			// So Years units are added as months, with count truncated to an integer.
			case ZenbeMex.Drawing.Charts.AxisTimeUnit.Years:
				return date.AddYears((int)count);
		}
	}

	protected override DataPoint[] GenerateMajorTicks(DataPoint[] points)
	{
		// Time units must be detected first, because the tick counting below depends on the base
		// unit.
		this.DetectTimeUnits(points);
		DateTime minimum = GetMinimumDate(points);
		int count;

		// Calculate the number of ticks to draw by adding the base time unit
		// to the minimum, starting at 1 tick, until the maximum is reached or exceeded.
		DateTime maximum = GetMaximumDate(points);
		count = 1;
		DateTime current;
		// A range shorter than one base unit keeps a single tick. Otherwise count ends at the
		// first unit past maximum; for a base of months from Jan 1 to Mar 15 that is 4.
		if (AddTimeUnits(minimum.Date, 1, GetBaseTimeUnit()) <= maximum)
		{
			current = minimum;
			while (current <= maximum)
			{
				current = AddTimeUnits(minimum.Date, count, GetBaseTimeUnit());
				count++;
			}
		}

		// Create a new array of the specified number of ticks.
		minimum = new DateTime(minimum.Year, minimum.Month, minimum.Day);
		DateTime tickDate = minimum;
		DateTime nextMajor = minimum;
		DataPoint[] ticks = new DataPoint[count];
		int majorIndex = 1;
		for (int i = 0; i < count; i++)
		{
			// Only ticks that fall on a multiple of the major unit get a labelled value; the ticks
			// between are unlabelled bound items.
			if (nextMajor == tickDate)
			{
				ticks[i] = new FormattedValue(i, tickDate.ToOADate(), Axis.GetFormatCode(), Axis.HasTickLabels());

				nextMajor = AddTimeUnits(minimum, majorIndex * GetMajorUnit(), GetMajorTimeUnit());
				majorIndex++;
			}
			else
			{
				ticks[i] = new AxisBoundItem(i, (float)tickDate.ToOADate(), false);
			}
			tickDate = AddTimeUnits(minimum, i + 1, GetBaseTimeUnit());
		}

		return ProcessTicks(ticks);
	}

	
	/// <summary>
	/// Calculates the chart time unit and base time unit if they are automatic.
	/// Called by GenerateMajorTicks.
	/// </summary>
	/// <param name="points">Axis ticks.</param>
	private void DetectTimeUnits(DataPoint[] points)
	{
		// Cannot change value unless it is set to automatic.
		if (Axis.BaseTimeUnit != ZenbeMex.Drawing.Charts.AxisTimeUnit.Automatic &&
			Axis.MajorUnitScale != ZenbeMex.Drawing.Charts.AxisTimeUnit.Automatic &&
			!Axis.MajorUnitIsAuto)
			return;

		double tickCount;
		int months;

		DateTime minimum = GetMinimumDate(points);
		DateTime maximum = GetMaximumDate(points);

		// Calculate the number of units between the minimum and maximum dates.
		int years = maximum.Year - minimum.Year + 1;
		// Counts inclusively; for example Nov 2020 to Feb 2021 gives 4 months and 2 years.
		months = (maximum.Year - minimum.Year) * 12 + maximum.Month - minimum.Month + 1;

		int unitCount;

		// Year counts are used only when the range spans more than two calendar years.
		if (years > 2)
			unitCount = years;
		else
			unitCount = months;

		tickCount = this.EstimateTickCount(points, unitCount);

		months = months - 1; // Set back to the exact number of months between the max and min dates.
		tickCount = System.Math.Floor(tickCount);

		// Number of days between the max and min values, plus one.
		double days = System.Math.Abs((maximum - minimum).Days) + 1;
		// The average interval in days between the major ticks.
		int pointCount = points.Length;
		// With 2 points or fewer only the tick-based interval counts. For example, 100 days with
		// 10 ticks gives 10; with 5 points it is max(20, 10) = 20.
		double interval = System.Math.Max(
			points.Length > 2 ? days / pointCount : 0,
			days / tickCount);

		// Guards against a zero interval, and against more ticks than days, by using a half-day
		// interval.
		if (interval == 0 || tickCount > days)
			interval = 0.5;

		// The average interval in years.
		double yearStep = System.Math.Round(interval / 365);

		// The year step is capped at whole years per tick; for example 10 years with 3 ticks caps
		// it at 4.
		yearStep = System.Math.Min(yearStep, System.Math.Ceiling(years / tickCount));

		// Set any Automatic time units to the automatically computed time unit.
		bool majorScaleAuto = Axis.MajorUnitScale == ZenbeMex.Drawing.Charts.AxisTimeUnit.Automatic;
		// The base unit must be detected before the major unit, because DetectMajorTimeUnit and
		// UpdateMajorUnit read it.
		this.DetectBaseTimeUnit(points);

		// months here is the exclusive difference, so a range inside one month never counts as
		// having more ticks.
		bool hasMoreTicks = months > 0 && pointCount < tickCount;

		this.DetectMajorTimeUnit(majorScaleAuto, interval, hasMoreTicks);

		this.UpdateMajorUnit(yearStep, months, interval, majorScaleAuto, days, tickCount);
	}

	/// <summary>
	/// Returns the truncated value plus 1.
	/// </summary>
	private static int NextWhole(double value)
	{
		return (((int)value) + 1);
	}

	/// <summary>
	/// Maps an average interval in days to a step in months:
	/// above 213 - 8, above 182.4 - 7, above 151.8 - 6, above 121.6 - 5,
	/// above 91 - 4, above 60.8 - 3, above 30.4 - 2, else 1.
	/// </summary>
	private static int GetMonthStep(double interval)
	{
		int step;
		if (interval > 213d)
		{
			step = 8;
		}
		else if (interval > 182.4d)
		{
			step = 7;
		}
		else if (interval > 151.8d)
		{
			step = 6;
		}
		else if (interval > 121.6d)
		{
			step = 5;
		}
		else if (interval > 91)
		{
			step = 4;
		}
		else if (interval > 60.8)
		{
			step = 3;
		}
		else if (interval > 30.4)
		{
			step = 2;
		}
		else
		{
			step = 1;
		}
		return step;
	}

	/// <summary>
	/// Compares a value to some numbers to calculate weeks and days.
	/// > 14 - three weeks
	/// > 7  - two weeks
	/// > 2  - one week.
	/// > 1  - two days,
	/// else - one day.
	/// </summary>
	private static int GetDayStep(double interval)
	{
		int step;
		if (interval > 14)
		{
			step = 21;
		}
		else if (interval > 7)
		{
			step = 14;
		}
		else if (interval > 2)
		{
			step = 7;
		}
		else if (interval > 1)
		{
			step = 2;
		}
		else
		{
			step = 1;
		}
		return step;
	}

	private void UpdateMajorUnit(double yearStep, int months, double interval, bool majorScaleAuto, double days, double tickCount)
	{
		if (Axis.MajorUnitIsAuto)
		{
			// Calculate major unit from the detected time unit.
			switch (GetMajorTimeUnit())
			{
				case ZenbeMex.Drawing.Charts.AxisTimeUnit.Years:
					SetMajorUnit(System.Math.Max(1, (int)System.Math.Round(yearStep)));
					break;

				case ZenbeMex.Drawing.Charts.AxisTimeUnit.Months:
					// With a base unit of months, the step is months per tick rounded up by
					// truncating and adding one; for example 11 / 4 = 2.75 gives 3. Otherwise the
					// step comes from the interval in days.
					SetMajorUnit(GetBaseTimeUnit() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Months ? NextWhole(months / tickCount) : GetMonthStep(interval));
					break;

				case ZenbeMex.Drawing.Charts.AxisTimeUnit.Days:
				default:
					SetMajorUnit(GetDayStep(interval));
					break;
			}
		}
		else
		{
			// Calculate the major unit time scale based on the total time 
			// to check if the number of ticks are not too many.
			if (majorScaleAuto)
			{
				if (GetBaseTimeUnit() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Days)
				{
					// With an explicit major unit, the coarsest scale needed is chosen so that
					// days / unit fits within tickCount; for example 400 days with unit 7 gives 57
					// ticks.
					if (days / GetMajorUnit() <= tickCount)
					{
						SetMajorUnitScale(ZenbeMex.Drawing.Charts.AxisTimeUnit.Days);
					}
					else
					{
						// 28 is a minimum number of days in one month
						if (System.Math.Floor(days / (GetMajorUnit() * 28.0)) <= tickCount)
						{
							SetMajorUnitScale(ZenbeMex.Drawing.Charts.AxisTimeUnit.Months);
						}
						else
						{
							SetMajorUnitScale(ZenbeMex.Drawing.Charts.AxisTimeUnit.Years);
						}
					}
				}
				else
				{
					SetMajorUnitScale(GetBaseTimeUnit());
				}
			}
		}
	}

	private void DetectBaseTimeUnit(DataPoint[] points)
	{
		// Calculates the base time unit if it is automatic.
		if (Axis.BaseTimeUnit == ZenbeMex.Drawing.Charts.AxisTimeUnit.Automatic)
		{
			// Get the minimum number of days between the adjacent points.
			int minimumDelta = GetMinimumDayDelta(points);
			// Spacing of a year or more between points selects years, spacing of 28 days or more
			// selects months, and anything less selects days.
			if (minimumDelta >= 365)
			{
				this.SetBaseTimeUnit(ZenbeMex.Drawing.Charts.AxisTimeUnit.Years);
			}
			else if (minimumDelta >= 28) // 28 is a minimum number of days in one month
			{
				this.SetBaseTimeUnit(ZenbeMex.Drawing.Charts.AxisTimeUnit.Months);
			}
			else
			{
				this.SetBaseTimeUnit(ZenbeMex.Drawing.Charts.AxisTimeUnit.Days);
			}
		}
	}

	private void DetectMajorTimeUnit(bool majorScaleAuto, double interval, bool hasMoreTicks)
	{
		if (!majorScaleAuto)
			return;

		if (GetBaseTimeUnit() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Days)
		{
			// In day-based charts the major scale depends on the interval: above 217 days gives
			// years, and 18 days or more, or hasMoreTicks, gives months.
			if (interval > 217)
			{
				SetMajorUnitScale(ZenbeMex.Drawing.Charts.AxisTimeUnit.Years);
			}
			else if (interval >= 18 || hasMoreTicks)
			{
				SetMajorUnitScale(ZenbeMex.Drawing.Charts.AxisTimeUnit.Months);
			}
			else
				SetMajorUnitScale(ZenbeMex.Drawing.Charts.AxisTimeUnit.Days);
		}
		else if (GetBaseTimeUnit() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Months)
		{
			// Always use months when the base unit is months.
			SetMajorUnitScale(ZenbeMex.Drawing.Charts.AxisTimeUnit.Months);
		}
		else
		{
			SetMajorUnitScale(ZenbeMex.Drawing.Charts.AxisTimeUnit.Years);
		}
	}

	private static int GetMinimumDayDelta(DataPoint[] points)
	{
		// Starts at 365, so fewer than two date points always yield a base unit of years.
		int minimumDelta = 365;
		DateTime previous = new DateTime();

		// The last point is never compared, because the loop stops at Length - 1.
		for (int i = 0; i < points.Length - 1; i++)
		{
			// Get the minimum delta between ticks.
			DataPoint point = points[i];
			if (point != null && !point.IsEmpty() && point.IsDate())
			{
				DateTime date = DateTime.FromOADate((double)points[i].GetValue());
				if (i > 0)
					minimumDelta = System.Math.Min(minimumDelta, System.Math.Abs((previous - date).Days));
				previous = date;
			}
		}

		return minimumDelta;
	}

	private double EstimateTickCount(DataPoint[] points, int unitCount)
	{
		float scale;

		ChartContext4 context = Axis.GetChartContext();

		// Describes rectangle that this axis occupies.
		System.Drawing.RectangleF bounds = Axis.GetBounds();

		Angle rotation = (Angle)Axis.GetTickLabels().GetProperties().GetProperty(CharacterProperty.Rotation);

		System.Drawing.SizeF labelSize = GetDefaultLabelSize(context);

		scale = 1.0f;

		bool hasRotation = rotation != null;
		bool majorScaleAuto = Axis.MajorUnitScale == ZenbeMex.Drawing.Charts.AxisTimeUnit.Automatic;

		if (hasRotation && !AxisLayoutHelper.IsAutoRotation(Axis.GetRotation()))
		{
			labelSize = this.MeasureLongestLabel(context, points, rotation, bounds);
			// The horizontal axis uses a 1.2 spacing factor, except when labels have an explicit
			// non-zero rotation.
			scale = (!Axis.IsVertical() && MathUtil.IsZero(rotation.GetDegrees())) ? 1.2f : scale;
		}
		else
		{
			scale = !Axis.IsVertical() ? 1.2f : scale;
		}

		if (Axis.GetOwner().GetChart().HasCategoryAxis() && !Axis.IsVertical())
		{
			scale = this.AdjustScaleForMargins(scale, context, bounds, labelSize.Width, hasRotation);
		}

		if (!hasRotation & majorScaleAuto &&
			Axis.BaseTimeUnit == ZenbeMex.Drawing.Charts.AxisTimeUnit.Days &&
			unitCount > 2)
		{
			// Fitting against the first label applies only to unrotated, auto-scaled day axes with
			// more than two units.
			return this.FitTickCount(bounds, labelSize, unitCount, points[0], scale);
		}
		
		return this.GetTickCount(bounds, labelSize, scale);
	}

	/// <summary>
	/// Calculate the number of days, months or years in the tick axis based on the dimensions of the axis and labels.
	/// </summary>
	/// <param name="bounds">Desired axis bounds.</param>
	/// <param name="labelSize">Size of a tick label.</param>
	/// <param name="unitCount">The base time unit based value.</param>
	/// <param name="firstPoint">The first tick.</param>
	/// <param name="scale">Scaling factor.</param>
	/// <returns>How many units of years, months or weeks to use on the axis based on axis and pixel count.</returns>
	private int FitTickCount(System.Drawing.RectangleF bounds, System.Drawing.SizeF labelSize, int unitCount, DataPoint firstPoint, float scale)
	{
		// Each label is allowed its width plus a 4.15-point gap, doubled, for each interval
		// between units; for example 5 units allow 4 intervals.
		float requiredWidth = (this.MeasureLongestLabel(Axis.GetChartContext(), new DataPoint[] { firstPoint }, new Angle(0.0), bounds).Width + UnitConverter.PointsToPixels(4.15)) * 2.0f * (unitCount - 1);

		float labelsWidth = labelSize.Width * (unitCount - 1) * 1.2f;
		// unitCount is used only when the doubled width overflows the axis but the scaled label
		// widths fit; otherwise the count is based on the axis size.
		int result = requiredWidth > bounds.Width && labelsWidth < bounds.Width ? unitCount : this.GetTickCount(bounds, labelSize, scale);
		if (requiredWidth < bounds.Width)
		{
			// When the doubled width fits, labels are turned to -90 degrees; this changes the axis
			// properties as a side effect.
			Axis.GetTickLabels().GetProperties().SetRotation(new Angle(UnitConverter.ToAngleUnits(-90.0)));
		}

		return result;
	}

	private int GetTickCount(System.Drawing.RectangleF bounds, System.Drawing.SizeF labelSize, float scale)
	{
		float axisLength = Axis.IsVertical() ? bounds.Height : bounds.Width;
		float labelLength = Axis.IsVertical() ? labelSize.Height : labelSize.Width * scale;

		// Avoid division by zero.
		if (labelLength == 0)
			return -1;

		return (int)(axisLength / labelLength);
	}

	private float AdjustScaleForMargins(float scale, ChartContext4 context, System.Drawing.RectangleF bounds, float labelWidth, bool hasRotation)
	{
		float padding = context.GetLayout().Padding;
		float chartWidth = context.GetChartSize().Width;
		bool overLeft = bounds.X < labelWidth / 2; // Left is less than left margin.
		bool overRight = bounds.Right + padding + labelWidth / 2 > chartWidth; // Right is greater than right margin.
		// The narrower 1.1 scale is used only when a label would overflow an edge and the rotation
		// is automatic, zero or absent.
		bool canAdjust = AxisLayoutHelper.IsAutoRotation(Axis.GetRotation()) || MathUtil.IsZero(Axis.GetRotation()) || !hasRotation;
		if ((overRight | overLeft) & canAdjust)
		{
			return 1.1f;
		}
		return scale;
	}

	/// <summary>
	/// Calculates the width and height of the longest tick label.
	/// </summary>
	/// <param name="context">The main chart object.</param>
	/// <param name="points">The ticks to process.</param>
	/// <param name="rotation">The rotation of the labels.</param>
	/// <param name="bounds">The axis bounds.</param>
	/// <returns>The width and height of the longest tick label.</returns>
	private System.Drawing.SizeF MeasureLongestLabel(ChartContext4 context, DataPoint[] points, Angle rotation, System.Drawing.RectangleF bounds)
	{
		// This parameter returns largest width of all the tick labels calculated.
		float width = 0.0f;

		// This parameter returns largest height of all the tick labels calculated.
		float height = 0.0f;

		TextFormat textFormat = context.GetLayout().GetDefaultStyle().GetTextFormat();
		AttributeSet attributes = context.GetLayout().GetDefaultStyle().GetAttributes();
		BaseSerializer serializer = context.GetLayout().GetSerializer();

		FieldValue text = AxisLayoutHelper.CreateFieldValue(GetLongestLabelText(points));
		// Only the single longest text is measured, so the result is that label's size and not a
		// maximum over all points.
		DocumentPart part = new DocumentPart(Axis.GetTickLabels(), Axis.GetFormatting(), textFormat, attributes, serializer, bounds.Width);
		TextLabel label = TextLabel.Create(text, part, context, true);
		height = System.Math.Max(label.GetSize().Height, height);
		width = System.Math.Max(label.GetSize().Width, width);
		return new System.Drawing.SizeF(width, height);
	}

	/// <summary>
	/// Gets the default size of a tick label.
	/// </summary>
	/// <returns>The width and height of the default tick label.</returns>
	private System.Drawing.SizeF GetDefaultLabelSize(ChartContext4 context)
	{
		float lineHeight = AxisLayoutHelper.GetLineHeight(Axis.GetTickLabels(), context);
		return new System.Drawing.SizeF(lineHeight, lineHeight);
	}

	private string GetLongestLabelText(DataPoint[] points)
	{
		FormattedValue first = points[0] as FormattedValue;
		string sourceFormat = null != first ? first.GetFormat() : null;
		string cultureName = null != Axis.GetOwner().GetDataSource() && null != Axis.GetOwner().GetDataSource().GetSettings().GetCulture() ? Axis.GetOwner().GetDataSource().GetSettings().GetCulture().GetName() : null;
		string format = DateFormatter2.GetFormatString(Axis.GetFormatCode(), Axis.GetNumberFormatInfo() == null || Axis.GetNumberFormatInfo().IsLinkedToSource(), sourceFormat, cultureName);

		string longest = string.Empty;
		float maxWidth = 0f;
		foreach (DataPoint point in points)
		{
			if (point != null && !point.IsEmpty() && point.IsDate())
			{
				string label = AxisLayoutHelper.FormatDate(System.DateTime.FromOADate((double)point.GetValue()), format);
				// Each formatted label is split by the pattern and the widest piece is kept, since
				// only that piece decides the needed width.
				System.Text.RegularExpressions.Regex splitter = new System.Text.RegularExpressions.Regex(StringTable2.Lookup(-2076800942));
				foreach (string part in splitter.Split(label))
				{
					float partWidth = AxisLayoutHelper.MeasureTextWidth(part, Axis.GetTickLabels(), Axis.GetChartContext());
					if (partWidth > maxWidth)
					{
						longest = part;
						maxWidth = partWidth;
					}
				}
			}
		}

		return longest;
	}

	#region Tick Generation

	protected override double NormalizeValue(double value)
	{
		DateTime date = System.DateTime.FromOADate(value);

		// Remove the time portion of the value.
		DateTime day = date.Date;
		date = System.DateTime.FromOADate(GetMinimum());
		DateTime minimumDay = date.Date;
		ZenbeMex.Drawing.Charts.AxisTimeUnit unit = GetBaseTimeUnit();
		switch (unit)
		{
			case ZenbeMex.Drawing.Charts.AxisTimeUnit.Months:
				// A date is snapped to the minimum day plus a whole number of months or years,
				// keeping the month-end rule; for example with minimum Jan 31, a date in Mar gives
				// Mar 31.
				int months = (day.Year - minimumDay.Year) * 12 + (day.Month - minimumDay.Month);
				day = AddTimeUnits(minimumDay, months, ZenbeMex.Drawing.Charts.AxisTimeUnit.Months);
				break;
			case ZenbeMex.Drawing.Charts.AxisTimeUnit.Years:
				int years = (day.Year - minimumDay.Year);
				day = AddTimeUnits(minimumDay, years, ZenbeMex.Drawing.Charts.AxisTimeUnit.Years);
				break;
			case ZenbeMex.Drawing.Charts.AxisTimeUnit.Days:
				// No change required.
				break;
		}

		// The value is cast to float, which loses precision below a day for current OA dates.
		return (float)day.ToOADate();
	}

	protected override DataPoint[] GetMinorTicks()
	{
		double minorUnit = Axis.MinorUnit;
		if (Axis.MinorUnitIsAuto)
		{
			// The automatic minor unit is half the major unit on a compact axis and a fifth
			// otherwise; it is then raised to at least 1.
			minorUnit = Axis.IsCompact() ? GetMajorUnit() / 2.0 : GetMajorUnit() / 5.0;
		}

		// The minor time unit must be at least one day.
		if (minorUnit < 1)
			minorUnit = 1;

		DateTime minimum = GetMinimumDate(GetTicks());
		DateTime maximum = GetMaximumDate(GetTicks());

		// Create all minor ticks spanning the data range.
		DateTime current = minimum;
		int index = 0;
		System.Collections.Generic.List<DataPoint> ticks = new System.Collections.Generic.List<DataPoint>();
		// Stops before maximum, so no minor tick is placed at the maximum itself.
		while (current < maximum)
		{
			ticks.Add(new FormattedValue(index, (float)current.ToOADate(), string.Empty, Axis.HasTickLabels()));
			index++;

			current = AddTimeUnits(minimum.Date, minorUnit * index, Axis.MinorUnitScale);
		}

		return ticks.ToArray();
	}

	protected override AxisBoundItem CreateTick(DataPoint[] points)
	{
		// Adds an extra tick one base unit beyond the edge: at index 0 on a reversed axis,
		// otherwise after the last tick.
		int index = Axis.ReverseOrder ? 0 : points.Length;
		float value = OffsetTick(GetEdgeTick(points), Axis.ReverseOrder ? -1 : 1, GetBaseTimeUnit());
		bool isOnBoundary = this.IsOnTickBoundary(points, value);
		return new AxisBoundItem(index, value, isOnBoundary);
	}

	private bool IsOnTickBoundary(DataPoint[] points, float value)
	{
		DataPoint blank = this.FindBlankTick(points);
		if (blank == null)
			return false;

		// Calculate a new tick's distance by one tick unit.
		float next = OffsetTick(blank, GetMajorUnit(), GetMajorTimeUnit());
		// The new tick is on a boundary when it equals the blank tick moved on by one major unit.
		return MathUtil.AreEqual(value, next);
	}

	private DataPoint FindBlankTick(DataPoint[] points)
	{
		if (Axis.ReverseOrder)
		{
			// Reverse axes have their first tick defined as the blank tick.
			for (int i = 0; i < points.Length; i++)
			{
				if (points[i].IsBlank())
				{
					return points[i];
				}
			}
		}
		else
		{
			// Standard axes have their last tick defined as the blank tick.
			for (int i = points.Length - 1; i >= 0; i--)
			{
				if (points[i].IsBlank())
				{
					return points[i];
				}
			}
		}

		return null;
	}

	private static float OffsetTick(DataPoint point, double count, ZenbeMex.Drawing.Charts.AxisTimeUnit unit)
	{
		return (float)AddTimeUnits(System.DateTime.FromOADate(point.RawValue()), count, unit).ToOADate();
	}

	// Returns the first date that is not empty, truncated to the base time unit.
	private System.DateTime GetMinimumDate(DataPoint[] points)
	{
		System.DateTime minimum = System.DateTime.MinValue;
		// An explicit minimum overrides the data. With no non-empty points the result is
		// DateTime.MinValue, truncated to the base unit.
		if (!Axis.Scaling.Minimum.IsAuto)
			minimum = System.DateTime.FromOADate(Axis.Scaling.Minimum.Value);
		else
		{
			for (int i = 0; i < points.Length; i++)
			{
				if (!points[i].IsEmpty())
				{
					minimum = System.DateTime.FromOADate(points[i].RawValue());
					break;
				}
			}
		}
		return AxisLayoutHelper.TruncateDate(minimum, GetBaseTimeUnit());
	}

	private System.DateTime GetMaximumDate(DataPoint[] points)
	{
		// Unlike the minimum, the maximum is not truncated; with no non-empty points it stays
		// DateTime.MaxValue.
		System.DateTime maximum = System.DateTime.MaxValue;
		if (!Axis.Scaling.Maximum.IsAuto)
			maximum = System.DateTime.FromOADate(Axis.Scaling.Maximum.Value);
		else
		{
			for (int i = points.Length - 1; i >= 0; i--)
			{
				if (!points[i].IsEmpty())
				{
					maximum = System.DateTime.FromOADate(points[i].RawValue());
					break;
				}
			}
		}
		return maximum;
	}
	#endregion
}
