/// <summary>
/// Lays out and draws a two-axis plot in which the category axis (primaryAxis) runs along x and the
/// value axis (secondaryAxis) along y. Values become canvas points through ValueToPoint, which
/// reads the current margins, so ComputeLabels must settle marginLeft/Right/Top/Bottom before
/// anything is drawn. ComputeLabels makes its margin passes in a fixed order: ordinate labels,
/// abscissa labels, custom crossings, data table, then minimum floors. RecalculateLayout refreshes
/// labelSlotSize and clears any automatic rotation before the abscissa labels are measured. Drawing
/// then adds axis lines, tick marks, gridlines and labels to the context groups, and hands category
/// labels to AxisLabelLayout. Label sizes are cached in abscissaLabelSize and ordinateLabelSize,
/// and dataTableLayout, once set, switches the layout and drawing onto the data-table paths.
/// </summary>
internal class AxisRenderer2 : ChartPlotLayout {
	/// <summary>
	/// Margin passed to CreateLabel for abscissa labels; ordinate labels use a literal 22 instead.
	/// </summary>
	internal int DefaultLabelSize = 22;
	/// <summary>
	/// Width available to one abscissa label, set by RecalculateLayout and read by label
	/// measurement, label creation, rotation offsets and AxisLabelLayout.
	/// </summary>
	private float labelSlotSize;
	protected ChartContext2 ChartDocument;
	protected readonly ChartContext chartContext;
	/// <summary>
	/// Stays null until LayoutDataTable finds a data table; once set, DrawGridlines renders the
	/// table and PlaceOrdinateLabel stops pulling labels inward.
	/// </summary>
	private LegendLayout dataTableLayout;
	/// <summary>
	/// Lazy cache: Empty means not yet measured, and within this class only GetOrdinateLabelSize
	/// fills it.
	/// </summary>
	System.Drawing.SizeF ordinateLabelSize = System.Drawing.SizeF.Empty;
	/// <summary>
	/// Filled lazily by GetLabelAreaSize and overwritten by MeasureAbscissaLabels on each layout
	/// pass; its Height feeds the data-table overlap and ordinate label spacing.
	/// </summary>
	System.Drawing.SizeF abscissaLabelSize = System.Drawing.SizeF.Empty;

	/// <summary>
	/// Read once at construction, so that ResetRotation clears only rotation that the layout itself
	/// applied.
	/// </summary>
	private readonly bool hasExplicitRotation;
	private readonly AxisContext axisContext;

	/// <summary>
	/// The base receives the category axis as primary and the value axis as secondary; the cast
	/// throws InvalidCastException if chartContext does not implement IChartAxisPair.
	/// </summary>
	internal AxisRenderer2(ChartContext2 chartDocument, ChartContext chartContext, ChartContext4 layoutContext, System.Drawing.RectangleF bounds, bool horizontal)
		: base(((IChartAxisPair)chartContext).GetCategoryAxis(), ((IChartAxisPair)chartContext).GetValueAxis(), layoutContext, bounds, horizontal)
	{
		ChartDocument = chartDocument;
		this.chartContext = chartContext;
		// Must be read here, before any ResetRotation call can clear the rotation property it
		// tests.
		hasExplicitRotation = primaryAxis.GetTickLabelFormat().GetTextProperties().HasProperty(CharacterProperty.Rotation);

		// The secondary axis minimum is passed so that abscissa labels are built against the
		// bottom of the value range.
		axisContext = new AxisContext(context, primaryAxis, secondaryAxis.GetScale().GetMinimum(), chartContext, bounds);
	}

	public override void Reset()
	{
		// A reset only reruns layout and rebuilds no axis data.
		ApplyLayout();
	}

	/// <summary>
	/// Returns axes origin point.
	/// </summary>
	public override System.Drawing.PointF GetOrigin()
	{
		// The origin is where the two axes cross, each at its own cross value.
		return ValueToPoint(primaryAxis.GetScale().GetCrossValue(), secondaryAxis.GetScale().GetCrossValue());
	}

	/// <summary>
	/// Measures the point on the chart canvas.
	/// </summary>
	public override System.Drawing.PointF GetPointChecked(double first, double second, bool ignoreMissingValue)
	{
		// Measure real x and y value according to axis orientation.
		double xValue = isHorizontal ? first : second;
		// In horizontal layouts first is the x value; otherwise the pair is swapped, so callers
		// always pass category first.
		double yValue = isHorizontal ? second : first;

		// A NaN coordinate falls back to the cross value, which places a missing value on the
		// opposite axis.
		if (double.IsNaN(xValue))
			xValue = primaryAxis.GetScale().GetCrossValue();

		if (double.IsNaN(yValue))
			yValue = secondaryAxis.GetScale().GetCrossValue();

		var point = ValueToPointClamped(xValue, yValue, ignoreMissingValue);

		// Shifts the point to the middle of its category slot when labels sit between categories,
		// and up by half an ordinate step for the same case on the value axis.
		return new System.Drawing.PointF(point.X + GetCategoryOffset(xValue), point.Y - GetOrdinateHalfStep());
	}

	public override void SetBounds(float x, float y, float width, float height)
	{
		base.SetBounds(x, y, width, height);

		// Relayout happens here only for charts that are not plot-only, not visible, have no fixed
		// layout and hold more than one series.
		if (!chartContext.IsPlotOnly() && !IsVisible() && !ChartDocument.GetPlotArea().HasFixedLayout() && ChartDocument.GetPlotArea().GetSeries().Count > 1)
		{
			// The old angle is kept so that a rotation change made by RecalculateLayout can be
			// detected.
			double lastAngle = primaryAxis.GetLabelRotation();

			RecalculateLayout();

			if (!primaryAxis.Hidden && primaryAxis.HasTickLabels())
			{
				if (lastAngle != primaryAxis.GetLabelRotation() && ChartDocument.GetPlotArea().GetDataTable() == null)
				{
					// Remeasures only when the rotation changed; Math.Max below lets the margins
					// grow but never shrink.
					float dtableHeight = MeasureAbscissaLabels();

					if (primaryAxis.IsNearSide()) {
						// On the near side the bottom margin also reserves the data-table overlap,
						// matching LayoutAbscissaMargins.
						float overlappedDtableHeight = dtableHeight + this.GetDataTableOverlap(abscissaLabelSize.Height);
						marginBottom = System.Math.Max(overlappedDtableHeight, marginBottom);

					} else {
						marginTop = System.Math.Max(dtableHeight, marginTop);
					}

				}
			}
		}
	}

	internal System.Drawing.PointF ValueToPoint(double xValue, double yValue)
	{
		// Plain conversion with no snapping to categories.
		return ValueToPointClamped(xValue, yValue, false);
	}

	protected System.Drawing.PointF ValueToPointClamped(double xValue, double yValue, bool ignoreMissingValue)
	{
		// Snapping to the nearest category happens only when the caller asks to ignore missing
		// values on a discrete axis.
		if (ignoreMissingValue && primaryAxis.IsDiscrete())
		{
			xValue = primaryAxis.GetScale().Snap(xValue);
		}

		// Offsets are measured from the axis minimum; date axes use calendar-aware spacing.
		var x = primaryAxis.IsDateAxis() ? DateToOffset(xValue) : ValueToOffset(xValue - primaryAxis.GetScale().GetMinimum());
		// A reversed axis is mirrored within the plot width before the left margin is added.
		x = (primaryAxis.ReverseOrder ? GetWidth() - x : x) + marginLeft;
		var y = ValueToOrdinate(yValue - secondaryAxis.GetScale().GetMinimum());
		// Canvas y grows downward, so a normal axis is flipped; for example with height 100 and 10
		// units per 100, value 3 gives ordinate 30 and y = 70 before marginTop is added.
		y = secondaryAxis.ReverseOrder ? y : GetHeight() - y;
		y += marginTop;
		return new System.Drawing.PointF(x, y);
	}

	private float DateToOffset(double xValue)
	{
		// Day and automatic units map linearly; month and year units give every period the same
		// width whatever its length in days.
		if (primaryAxis.GetScale().GetBaseTimeUnit() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Days ||
			primaryAxis.GetScale().GetBaseTimeUnit() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Automatic)
		{
			return ValueToOffset(xValue - primaryAxis.GetScale().GetMinimum());
		}
		else
		{
			// Width of one major-unit period.
			float x = GetWidth() / (primaryAxis.GetScale().GetMajorUnits().Length - 1);
			System.DateTime date = System.DateTime.FromOADate(primaryAxis.GetScale().GetMinimum());
			date = date.Date;
			System.DateTime date2 = System.DateTime.FromOADate(xValue);
			date2 = date2.Date;
			// Whole periods between the two dates; for months, 15 Jan to 10 Mar gives i = 2.
			float i = (primaryAxis.GetScale().GetBaseTimeUnit() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Years)
				? date2.Year - date.Year
				: (date2.Year - date.Year) * 12 + (date2.Month - date.Month);

			float j = GetPeriodFraction(primaryAxis.GetScale().GetMinimum());

			float k = GetPeriodFraction(xValue);

			// Continuing that example, j = 14/30 and k = 9/30, so the point lands at (2 + 0.3 -
			// 0.467) × x, about 1.83 periods.
			return (i + k - j) * x;
		}
	}

	/// <summary>
	/// Returns how far the OLE date lies through its month or year, from 0 at the first day's
	/// midnight to 1 at the last day's midnight.
	/// </summary>
	private float GetPeriodFraction(double date1)
	{
		System.DateTime date = System.DateTime.FromOADate(date1);
		date = date.Date;
		System.DateTime date2;
		System.DateTime date3;
		if (primaryAxis.GetScale().GetBaseTimeUnit() == ZenbeMex.Drawing.Charts.AxisTimeUnit.Years)
		{
			date2 = new System.DateTime(date.Year, 1, 1);
			// The end is the period's last day rather than the next period's first, so the span is
			// one day shorter than the period.
			date3 = date2.AddYears(1).AddDays(-1);
		}
		else
		{
			date2 = new System.DateTime(date.Year, date.Month, 1);
			date3 = date2.AddMonths(1).AddDays(-1);
		}

		float start = (float)date2.ToOADate();
		float end = (float)date3.ToOADate();

		// Guards a zero span by returning 0 instead of dividing.
		return (float)((MathUtil.IsZero(end - start) ? 0 : (date1 - start) / (end - start)));
	}

	internal float ValueToOffset(double d)
	{
		// The argument is a distance from the axis minimum, not a raw value.
		return ScaleToAxis(d, GetAbscissaScale(), primaryAxis);
	}

	internal float ValueToOrdinate(double d)
	{
		return ScaleToAxis(d, GetOrdinateScale(), secondaryAxis);
	}

	/// <summary>
	/// Draws the primary axis gridlines as vertical lines from the value-axis minimum to its
	/// maximum, minor first and then major.
	/// </summary>
	protected override void ComputeAxes()
	{
		var origin = ValueToPoint(primaryAxis.GetScale().GetCrossValue(), secondaryAxis.GetScale().GetMinimum());
		var ePoint = ValueToPoint(primaryAxis.GetScale().GetCrossValue(), secondaryAxis.GetScale().GetMaximum());
		if (primaryAxis.GetMinorGridlines() != null)
			DrawTickGridLines(origin, ePoint, false, false);

		if (primaryAxis.GetMajorGridlines() != null)
			DrawTickGridLines(origin, ePoint, false, true);
	}

	/// <summary>
	/// Draws the secondary axis gridlines as horizontal lines spanning the full category range.
	/// </summary>
	protected override void ComputeSeries()
	{
		var origin = ValueToPoint(primaryAxis.GetScale().GetMinimum(), secondaryAxis.GetScale().GetCrossValue());
		var ePoint = ValueToPoint(primaryAxis.GetScale().GetMaximum(), secondaryAxis.GetScale().GetCrossValue());

		if (secondaryAxis.GetMinorGridlines() != null)
			DrawTickGridLines(origin, ePoint, true, false);

		if (secondaryAxis.GetMajorGridlines() != null)
			DrawTickGridLines(origin, ePoint, true, true);
	}

	/// <summary>
	/// The vertical flag selects the value axis and so produces horizontal lines; the caller must
	/// have checked that the chosen gridlines object is not null.
	/// </summary>
	protected virtual void DrawTickGridLines(System.Drawing.PointF start, System.Drawing.PointF end, bool vertical, bool major)
	{
		var axis = vertical ? secondaryAxis : primaryAxis;
		DataPoint[] units = major ? axis.GetScale().GetMajorUnits() : axis.GetScale().GetMinorUnits();
		var gridLines = major ? axis.GetMajorGridlines().GetStroke() : axis.GetMinorGridlines().GetStroke();
		for (int i = 0; i < units.Length; i++)
		{
			var unit = units[i];
			// Hidden units and units thinned out by TickMarkSpacing get no line.
			if (unit.IsShown() && !IsSkipped(i, 0, axis.TickMarkSpacing))
			{
				var dVal = vertical ? primaryAxis.GetScale().GetCrossValue() : unit.RawValue();
				var iVal = vertical ? unit.RawValue() : secondaryAxis.GetScale().GetCrossValue();
				var pt = ValueToPoint(dVal, iVal);
				// Only the coordinate that varies along the axis is taken from pt; the other comes
				// from the span endpoints.
				var ptStart = vertical ? new System.Drawing.PointF(start.X, pt.Y) : new System.Drawing.PointF(pt.X, start.Y);
				var ptEnd = vertical ? new System.Drawing.PointF(end.X, pt.Y) : new System.Drawing.PointF(pt.X, end.Y);
				DrawGridLine(ptStart, ptEnd, gridLines, major, axis.IsSecondary());
			}
		}
	}

	protected virtual void DrawGridLine(System.Drawing.PointF start, System.Drawing.PointF end, AttributeValue stroke, bool major, bool secondary)
	{
		// The base implementation ignores the secondary flag; overrides receive it to style
		// secondary-axis lines.
		DrawLineSegment(start, end, stroke, major);
	}

	protected override ShapeGroup DrawPrimaryAxis()
	{
		var xOrigin = ValueToPoint(primaryAxis.GetScale().GetMinimum(), secondaryAxis.GetScale().GetCrossValue());
		var xEndPoint = ValueToPoint(primaryAxis.GetScale().GetMaximum(), secondaryAxis.GetScale().GetCrossValue());

		var xAxis = new ShapeGroup(null);
		context.GetGroup(AxisPart.Abscissa).Add(xAxis);

		// Plot-only charts draw the axis line with a default stroke.
		var axisStroke = chartContext.IsPlotOnly() ? new AttributeValue() : primaryAxis.GetLineStroke();
		DrawLine(xOrigin, xEndPoint, primaryAxis.GetLineStyle(), xAxis, axisStroke);

		// With a data table in a horizontal, non-date layout, ticks and labels are left out and
		// the table takes their place.
		if (dataTableLayout != null && isHorizontal && !primaryAxis.IsDateAxis())
			return xAxis;

		if (primaryAxis.MajorTickMark != ZenbeMex.Drawing.Charts.AxisTickMark.None)
			this.DrawTickMarks(true, xAxis, false);

		if (primaryAxis.MinorTickMark != ZenbeMex.Drawing.Charts.AxisTickMark.None)
			this.DrawTickMarks(false, xAxis, false);

		if (!primaryAxis.HasTickLabels())
			return xAxis;

		DrawTickLabels(false);
		// Clears any automatic rotation the labels picked, so the next layout pass measures from
		// scratch.
		ResetRotation();

		return xAxis;
	}

	protected override ShapeGroup DrawSecondaryAxis()
	{
		var yOrigin = ValueToPoint(primaryAxis.GetScale().GetCrossValue(), secondaryAxis.GetScale().GetMinimum());
		var yEndPoint = ValueToPoint(primaryAxis.GetScale().GetCrossValue(), secondaryAxis.GetScale().GetMaximum());
		var yAxis = new ShapeGroup(null);
		context.GetGroup(AxisPart.Ordinate).Add(yAxis);

		var axisStroke = chartContext.IsPlotOnly() ? new AttributeValue() : secondaryAxis.GetLineStroke();
		// Unlike the primary axis, the label pass below runs without a HasTickLabels check here.
		DrawLine(yOrigin, yEndPoint, secondaryAxis.GetLineStyle(), yAxis, axisStroke);

		if (secondaryAxis.MajorTickMark != ZenbeMex.Drawing.Charts.AxisTickMark.None)
			this.DrawTickMarks(true, yAxis, true);

		if (secondaryAxis.MinorTickMark != ZenbeMex.Drawing.Charts.AxisTickMark.None)
			this.DrawTickMarks(false, yAxis, true);

		this.DrawTickLabels(true);

		return yAxis;
	}

	/// <summary>
	/// A true argument selects the value axis; the method expects at least one major unit because
	/// it reads element 0.
	/// </summary>
	private void DrawTickLabels(bool skipLongesLabels)
	{
		var axis = GetAxis(skipLongesLabels);
		// When the first unit is of kind None, the skip phase shifts by one, so indexes 1, 4, 7
		// are kept with spacing 3.
		int slf = axis.GetScale().GetMajorUnits()[0].GetKind() == EntryKind2.None ? 1 : 0;
		int labelSpacing = skipLongesLabels ? GetOrdinateLabelSpacing() : GetLabelSpacing();
		int arrayIndex = 0;

		// Category labels on a primary, non-waterfall axis are laid out entirely by
		// AxisLabelLayout.
		if (!skipLongesLabels && axis.IsCategoryAxis() && !axis.IsSecondary() &&
			axis.GetPrimarySeries().GetSeriesType() != ZenbeMex.Drawing.Charts.ChartSeriesType.Waterfall)
		{
			var sl = new AxisLabelLayout(context, primaryAxis, secondaryAxis, this, axisContext, labelSlotSize, GetLabelSpacing());
			sl.LayoutLabels();
			return;
		}

		for (int i = 0; i < axis.GetScale().GetMajorUnits().Length; i++)
		{
			var unit = axis.GetScale().GetMajorUnits()[i];
			// Date abscissas count only the units with valid text, so spacing applies to visible
			// labels rather than to raw positions.
			int index = axis.IsDateAxis() && !skipLongesLabels ? arrayIndex : i;
			if (!StringHelper.IsValid(unit.Text()))
				continue;

			// ShowAllLabels overrides the spacing, but only for value-axis labels.
			if (!IsSkipped(index, slf, labelSpacing) || (skipLongesLabels && ChartDocument.GetPlotArea().ShowAllLabels()))
				this.DrawGridlineIfVisible(unit, skipLongesLabels);

			arrayIndex++;
		}
	}

	private void DrawTickMarks(bool isMajor, ShapeGroup xAxes, bool vertical)
	{
		var axes = GetAxis(vertical);

		var tickMarkType = isMajor ? axes.MajorTickMark : axes.MinorTickMark;

		var units = isMajor ? axes.GetScale().GetMajorUnits() : axes.GetScale().GetMinorUnits();

		// With exactly two major units, hidden units also get tick marks.
		bool bothTickLables = axes.GetScale().GetMajorUnits().Length == 2;

		// Date axes thin tick marks by label spacing and other axes by tick spacing.
		var labelSpacing = axes.IsDateAxis() ? GetLabelSpacing() : axes.TickMarkSpacing;

		int i = 0;
		foreach (DataPoint unit in units)
		{
			// Date axes use a running count of the units that pass the shown check (counted even
			// when skipped), and other axes use each unit's own index.
			int index = axes.IsDateAxis() ? i : unit.GetIndex();
			if (unit.IsShown() || bothTickLables)
			{
				if (!IsSkipped(index, 0, labelSpacing))
				{
					DrawTickMark(unit, tickMarkType, vertical, xAxes);
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Anchors the mark on the axis line, then stretches it across the line by the tick length
	/// according to the axis side and mark type.
	/// </summary>
	private void DrawTickMark(DataPoint dataAxis, ZenbeMex.Drawing.Charts.AxisTickMark axisTickMark,
		bool vertical, ShapeGroup xAxes)
	{
		double dVal = vertical ? primaryAxis.GetScale().GetCrossValue() : dataAxis.RawValue();
		double iVal = vertical ? dataAxis.RawValue() : secondaryAxis.GetScale().GetCrossValue();

		float y1, y2, x1, x2, x1Delta, x2Delta, y1Delta;

		var axes = GetAxis(vertical);
		var metric = ValueToPoint(dVal, iVal);
		y1 = y2 = metric.Y;
		x1 = x2 = metric.X;

		// For a bottom axis, Outside gives y..y+len (downward), Inside y-len..y, and Cross
		// y+len..y-len; the other sides mirror this.
		x1Delta = axisTickMark == ZenbeMex.Drawing.Charts.AxisTickMark.Outside ? -axes.GetTickLength() : axes.GetTickLength();
		x2Delta = axisTickMark == ZenbeMex.Drawing.Charts.AxisTickMark.Inside ? -axes.GetTickLength() : axes.GetTickLength();
		y1Delta = axisTickMark == ZenbeMex.Drawing.Charts.AxisTickMark.Cross ? -axes.GetTickLength() : 0f;

		switch (axes.GetPosition())
		{
			case AxisKind.Bottom:
			// Any unlisted position is treated as a bottom axis.
			default:
				{
					y1 += x2Delta;
					y2 += y1Delta;
					break;
				}

			case AxisKind.Right:
				{
					x1 += x2Delta;
					x2 += y1Delta;
					break;
				}

			case AxisKind.Left:
				{
					x1 += x1Delta;
					x2 += y1Delta;
					break;
				}

			case AxisKind.Top:
				{
					y1 += x1Delta;
					y2 += y1Delta;
					break;
				}
		}

		DrawLine(new System.Drawing.PointF(x1, y1),
			 new System.Drawing.PointF(x2, y2),
			axes.GetLineStyle(), xAxes, axes.GetLineStroke());
	}

	/// <summary>
	/// Keeps one index in every d; with d = 3 and v2 = 0, indexes 0, 3, 6 pass. A d of 0 disables
	/// skipping, and negative differences are never skipped because C# % keeps the dividend's sign.
	/// </summary>
	private static bool IsSkipped(int v1, int v2, int d)
	{
		return d != 0 && (v1 - v2) % d > 0;
	}

	/// <summary>
	/// Builds and places one tick label, not a line; horizontal = true means a value-axis label at
	/// the category label cross value.
	/// </summary>
	protected override void DrawGridlineAt(DataPoint unit, bool horizontal)
	{
		double iVal = horizontal ? primaryAxis.GetScale().GetLabelCrossValue() : unit.RawValue();
		double xVal = horizontal ? unit.RawValue() : secondaryAxis.GetScale().GetLabelCrossValue();

		var axes = GetAxis(horizontal);

		var crossPoint = ValueToPoint(iVal, xVal);

		// Value labels on a primary axis with a display unit are reformatted from the raw value at
		// the display-unit scale.
		var unit2 = !axes.IsSecondary() && unit is FormattedValue && axes.DisplayUnit.IsApplied() ?
			new NamedEntry(unit.GetIndex(), FormattedValue.FormatValue(unit.RawValue(), axes.GetDisplayUnitScale(), axes.GetNumberFormat())) :
			unit;

		var margin = horizontal ? 22 : DefaultLabelSize;
		// Value-axis labels get at least one ordinate step of width.
		float minWidth = horizontal ? System.Math.Max(GetOrdinateStep(), AxisLayoutHelper.GetMinLabelWidth(axisContext.GetLabelFormat(), context)) : 0f;
		float height = horizontal ? GetOrdinateLabelWidth() : this.labelSlotSize;
		bool skewedChart = axisContext.UsesHorizontalLabels() && !horizontal;

		var label = axisContext.CreateLabel(unit2, height, skewedChart, minWidth, GetWidth(), margin, axes);

		var pos = horizontal ? PlaceOrdinateLabel(label, crossPoint) : PlaceDataLabelAt(label, iVal, crossPoint);

		var xAxes = horizontal ? context.GetGroup(AxisPart.OrdinateDataLabels) : context.GetGroup(AxisPart.AbscissaDataLabels);

		// Prepend applies the translation before the label's existing transform.
		label.GetShape().GetTransform().Translate(pos.X, pos.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		xAxes.Add(label.GetShape());
	}

	protected override void DrawGridlines()
	{
		// Renders only the data table; without one there is nothing to draw.
		if (dataTableLayout == null)
			return;

		var tableG = context.GetGroup(AxisPart.DataTable2D);
		// Clearing first keeps repeated draws from stacking copies of the table.
		tableG.Clear();
		tableG.Add(CreateDataTable());
	}

	protected ShapeGroup CreateDataTable()
	{
		var labelSize = GetLabelAreaSize();
		// Table row height is the abscissa label height plus label offset and tick length.
		var shapeHeight = labelSize.Height + primaryAxis.GetLabelOffset() + primaryAxis.GetTickLength();
		return dataTableLayout.BuildGroup(marginLeft, marginRight, marginBottom, isHorizontal, shapeHeight);
	}

	/// <summary>
	/// Positions a value-axis label beside its tick and centres it vertically on the tick.
	/// </summary>
	private System.Drawing.PointF PlaceOrdinateLabel(TextLabel labelsContainer, System.Drawing.PointF position)
	{
		var x = position.X;
		var y = position.Y;

		var axisPos = secondaryAxis.GetLabelOffset();

		// Position labels on left or right
		var spaceLeft = this.GetBounds().X + (IsCompactLayout() ? marginLeft : 0) - this.GetOrdinateLabelSize().Width;
		// On the near side, when the room left of the plot is smaller than the label offset, the
		// offset shrinks to that room, floored at 0; a data table disables this.
		var posCorrection = secondaryAxis.IsNearSide() && IsVisible() && dataTableLayout == null && spaceLeft - axisPos < 0 ? System.Math.Max(spaceLeft, 0) : axisPos;

		y = y + (-GetOrdinateHalfStep() - labelsContainer.GetBounds().Height / 2);
		// Correct x coordinate according to special requirements 
		x = x + (secondaryAxis.IsNearSide() ? -(labelsContainer.GetBounds().Width + posCorrection) : posCorrection);

		return new System.Drawing.PointF(x, y);
	}

	/// <summary>
	/// Positions a category label below a near-side axis, or above a far-side axis by its full
	/// height plus offset.
	/// </summary>
	internal System.Drawing.PointF PlaceDataLabelAt(TextLabel labelsContainer, double iVal, System.Drawing.PointF position)
	{
		var x = position.X;
		var y = position.Y;

		var delta = this.GetLabelElongation(false);
		y = y + delta;

		// Position labels in the middle or in the end depending on labeled unit position	
		y = y + (primaryAxis.IsNearSide() ? primaryAxis.GetLabelOffset() : -(labelsContainer.GetBounds().Height + primaryAxis.GetLabelOffset()));

		// Correct x coordinate according to special requirements 
		var xOffset = GetCategoryOffset(iVal) + axisContext.GetLabelOffsetAlongAxis(labelsContainer.GetBounds().Width);
		// The x shift combines the category mid-slot offset with axisContext's alignment offset
		// for the label width.
		return new System.Drawing.PointF(x + xOffset, y);
	}

	public override float GetDistance(int wholePart, int whole5th, int subsampling)
	{
		var axesLength = isHorizontal ? GetAbscissaStep() : GetOrdinateStep();
		// Example: step 100, wholePart 2, whole5th 50 and subsampling 20 give 100 / (2.5 - 0.2) ≈
		// 43.5.
		return axesLength / ((wholePart + whole5th / 100f) - (subsampling / 100f * (wholePart - 1)));
	}

	/// <summary>
	/// [Rus]Рассчет отступов оси координат.
	/// </summary>
	protected override void ComputeLabels()
	{
		// Order matters: crossing margins work from the label margins, LayoutDataTable may replace
		// marginBottom, and the minimum floors run last.
		LayoutOrdinateMargins();
		LayoutAbscissaMargins();
		ResetSpacing();
		ApplyCrossingMargins();
		LayoutDataTable();
		EnsureMinimumMargins();
	}

	private void ApplyCrossingMargins()
	{
		// Example for GetCrossingMargin with height 100, range 10 and cross distance 2: a = 100/8
		// = 12.5, so the margin drops by 25, floored at the axis half width.
		if (primaryAxis.HasCustomCrossing())
		{
			var length = secondaryAxis.GetScale().GetRange();
			if (primaryAxis.IsNearSide())
				marginBottom = GetCrossingMargin(marginBottom, GetHeight(), GetOrdinateCrossDistance(), length, GetAxisHalfWidth());
			else
				marginTop = GetCrossingMargin(marginTop, GetHeight(), GetOrdinateRemainder(), length, GetAxisHalfWidth());
		}

		if (secondaryAxis.HasCustomCrossing())
		{
			// For the value axis, the floor is the label rotation offset instead of the axis half
			// width.
			var dtableHeight = GetRotationOffset(secondaryAxis.IsNearSide());
			var length = primaryAxis.GetScale().GetRange();
			if (secondaryAxis.IsNearSide())
				marginLeft = GetCrossingMargin(marginLeft, GetWidth(), GetAbscissaCrossDistance(), length, dtableHeight);
			else
				marginRight = GetCrossingMargin(marginRight, GetWidth(), GetAbscissaRemainder(), length, dtableHeight);
		}
	}

	private void EnsureMinimumMargins()
	{
		EnsureHorizontalMargins();
		EnsureVerticalMargins();
	}

	private void EnsureHorizontalMargins()
	{
		marginLeft = System.Math.Max(marginLeft, GetDefaultSpacing());
		marginRight = System.Math.Max(marginRight, GetDefaultSpacing());
	}

	private void EnsureVerticalMargins()
	{
		marginTop = System.Math.Max(marginTop, GetAxisHalfWidth());
		marginBottom = System.Math.Max(marginBottom, GetAxisHalfWidth());
	}

	/// <summary>
	/// Returns d reduced by the scaled minValue, but never below minimum.
	/// </summary>
	private static float GetCrossingMargin(float d, float width, double minValue, double maxValue, float minimum)
	{
		// a*(minHorOrigin) + b = 0
		// a*(maxHorOrigin) + b = width
		// =>
		// a = width/(maxHorOrigin - minHorOrigin)
		var a = width / (maxValue - minValue);
		return System.Math.Max(d - (float)(a * minValue), minimum);
	}

	/// <summary>
	/// Calculates axis offsets depending on its type
	/// </summary>
	protected virtual void LayoutOrdinateMargins()
	{
		if (!secondaryAxis.Hidden && secondaryAxis.HasTickLabels())
		{
			// Room needed for ordinate labels plus their offset from the axis.
			var width = GetOrdinateLabelSize().Width + secondaryAxis.GetLabelOffset();

			if (IsVisible() && !IsCompactLayout())
			{
				// Calculate left and right offsets from left and right positions
				// of plot area edges respectively.

				// a) width > space
				// x) offset = width - space

				// b) width < space
				// width - space < 0
				// => offset = 0

				var zkvInterval = width - this.GetBounds().Left;
				// Space to the right of the plot is the chart width minus bounds.Right.
				var zkxInterval = width - context.GetChartSize().Width + this.GetBounds().Right;

				if (zkvInterval > 0 && secondaryAxis.IsNearSide())
					marginLeft = zkvInterval;

				if (zkxInterval > 0 && !secondaryAxis.IsNearSide())
					marginRight = zkxInterval;
			}
			else
			{
				// In compact or hidden layouts, the label side takes the full label width and the
				// other side the default spacing.
				marginLeft = secondaryAxis.IsNearSide() ? width : GetDefaultSpacing();
				marginRight = secondaryAxis.IsNearSide() ? GetDefaultSpacing() : width;
			}
		}

		// Applies the horizontal floor even when labels are hidden.
		EnsureHorizontalMargins();
	}

	protected virtual void LayoutAbscissaMargins()
	{
		// Slot size and rotation are recomputed before measuring, so margins match the current
		// label angle.
		RecalculateLayout();

		if (primaryAxis.Hidden || !primaryAxis.HasTickLabels())
			return;

		var maxTableHeight = MeasureAbscissaLabels();

		// The label side gets label height plus offset, and the opposite side half the axis width;
		// only a near-side axis adds the data-table overlap.
		if (primaryAxis.IsNearSide())
		{
			marginTop = GetAxisHalfWidth();
			marginBottom = maxTableHeight + this.GetDataTableOverlap(abscissaLabelSize.Height);
		}
		else
		{
			marginTop = maxTableHeight;
			marginBottom = GetAxisHalfWidth();
		}
	}

	/// <summary>
	/// Zero for plot-only horizontal charts or separate scales; otherwise a fixed constant when
	/// label height is nonzero, plus the horizontal label elongation.
	/// </summary>
	private float GetDataTableOverlap(float ordinateMinLabelVerAlignment)
	{
		if (chartContext.IsPlotOnly() && isHorizontal || chartContext.HasSeparateScales())
			return 0;
		else
		{
			return (MathUtil.IsZero(ordinateMinLabelVerAlignment) ? 0 : 17145) + this.GetLabelElongation(true);
		}
	}

	private float GetLabelElongation(bool isHorizontalElongation)
	{
		var angle = System.Math.Abs(primaryAxis.GetLabelRotation());

		bool fixedSeries = ChartDocument.GetPlotArea().GetSeries().Count > 1;
		// Because | binds tighter than &&, this means custom labels AND (nonzero angle OR more
		// than one series).
		bool noElongation = primaryAxis.GetLabelMetrics().HasCustomLabels() && !MathUtil.NearlyEqual(angle, 0) | fixedSeries;

		// No elongation for vertical axes or custom labels
		if (MathUtil.NearlyEqual(angle, 90) || noElongation)
			return 0;

		// Extra height beyond a single text line, as taken by wrapped labels.
		var elongation = primaryAxis.GetLabelMetrics().GetMaxHeight() - primaryAxis.GetLabelMetrics().GetLineHeight();

		if (axisContext.HasAutoRotation())
		{
			// With automatic rotation, vertical elongation is dropped only for a near-side axis.
			if (!isHorizontalElongation && primaryAxis.IsNearSide())
				return 0;
			else
				return elongation;
		}

		if (!isHorizontalElongation)
			return primaryAxis.GetLabelMetrics().GetMaxWidth();

		return elongation;
	}

	private void LayoutDataTable()
	{
		if (ChartDocument.GetPlotArea().GetDataTable() != null)
		{
			// Date axes or vertical layouts take the horizontal text path below.
			bool horisontalOrientation = primaryAxis.IsDateAxis() || !isHorizontal;
			ZenbeMex.Drawing.Charts.ChartAxis axis = isHorizontal ? primaryAxis : secondaryAxis;
			dataTableLayout = new LegendLayout(ChartDocument.GetPlotArea(), axis, context, plotArea, autoLayout);
			// The left margin must fit the table's row headers plus a fixed gap, doubled for the
			// vertical text path.
			float dtableWidth = dataTableLayout.GetContentLeft() + 76200f * (horisontalOrientation ? 1 : 2);
			marginLeft = System.Math.Max(marginLeft, dtableWidth);
			dataTableLayout.LayoutLegend(isHorizontal, marginRight, marginLeft);
			// This assignment replaces the bottom margin set by the label passes instead of taking
			// the larger value.
			marginBottom = dataTableLayout.GetAccumulatedHeight();

			// Positioning text is different in the horisontal direction
			if (horisontalOrientation)
			{
				marginBottom += 152400f + primaryAxis.GetTitleOffset() + primaryAxis.GetLabelOffset();
				// Vertical charts get an extra 2.5 points below the table.
				marginBottom += isHorizontal ? 0 : UnitConverter.FromPoints(2.5);
			}
		}
	}

	internal void RecalculateLayout()
	{
		// Clears automatic rotation first so axisContext chooses the angle again from the new slot
		// width.
		ResetRotation();

		float width = GetLabelSlotWidth();
		// axisContext may set a new label rotation while returning the slot size.
		labelSlotSize = axisContext.GetAxisPosition(width, GetWidth(), GetHeight(), this.GetLabelSpacing());
		// Grows the side margins to fit labels at whatever angle was chosen.
		FitRotatedLabels();
	}



	private float MeasureAbscissaLabels()
	{
		bool horizontalOriented = axisContext.UsesStaggeredLayout();
		// Overwrites the cached size, so later GetLabelAreaSize calls see this measurement.
		abscissaLabelSize = axisContext.MeasureAxisLabels(labelSlotSize, horizontalOriented, primaryAxis, GetWidth());

		return abscissaLabelSize.Height + primaryAxis.GetLabelOffset();
	}

	private void ResetRotation()
	{
		// Only rotation that was not set explicitly in the label format is cleared.
		if (!hasExplicitRotation)
			primaryAxis.GetTickLabelFormat().GetTextProperties().SetRotation(null);
	}

	private void FitRotatedLabels()
	{
		// Runs only when the chart is hidden or plot-only and has no data table.
		if (!(IsVisible() && !chartContext.IsPlotOnly()) && ChartDocument.GetPlotArea().GetDataTable() == null)
		{
			float width;
			float height;

			// Margins only ever grow, and each pass re-measures with the new margins. The loop
			// stops once neither rotation offset exceeds its margin.
			while (true)
			{
				// Despite the variable name, height is the right-side offset and is compared with
				// marginRight.
				width = (float)GetRotationOffset(true);
				height = (float)GetRotationOffset(false);

				if ((marginLeft > width || MathUtil.AreEqual(marginLeft, width)) && (marginRight > height || MathUtil.AreEqual(marginRight, height)))
					break;

				marginLeft = System.Math.Max(marginLeft, width);
				marginRight = System.Math.Max(marginRight, height);
			}
		}
	}

	private float GetRotationOffset(bool isSkewed)
	{
		return axisContext.GetLabelRotationOffset(isSkewed, labelSlotSize, GetAbscissaStep(), GetWidth());
	}

	private float GetLabelSlotWidth()
	{
		// Staggered layouts count labels; otherwise the gaps between categories are counted.
		var labelsCount = axisContext.UsesStaggeredLayout()
				? primaryAxis.GetScale().GetLabelCount()
				: primaryAxis.GetScale().GetCategoryCount() - 1;

		// avoid labels collision
		int guaranteedLabelsCount;
		if (GetLabelSpacing() > 1)
		{
			// Example: 9 categories give 8 gaps; with spacing 3, round(9/3) = 3 slots, so a
			// 600-wide plot gives 200 per label.
			guaranteedLabelsCount = (int)System.Math.Round((labelsCount + 1) / (double)GetLabelSpacing());
		}
		else
		{
			// With spacing 1, labels on tick marks need one slot more than labels between
			// categories.
			guaranteedLabelsCount = !primaryAxis.IsBetweenCategories() ? labelsCount + 1 : labelsCount;
		}

		var axesLength = autoLayout || !primaryAxis.IsDiscrete() ? plotArea.Width : GetWidth();
		// A count of zero is treated as one to avoid dividing by zero.
		return axesLength / (float)(guaranteedLabelsCount == 0 ? 1 : guaranteedLabelsCount);
	}

	private System.Drawing.SizeF MeasureAbscissaLabelSize(float maxLabelWidth)
	{
		return axisContext.MeasureAxisLabels(maxLabelWidth, false, primaryAxis, GetWidth());
	}

	private System.Drawing.SizeF MeasureOrdinateLabelSize(float axisWidth)
	{
		return axisContext.MeasureAxisLabels(axisWidth, false, secondaryAxis, GetWidth());
	}

	private ZenbeMex.Drawing.Charts.ChartAxis GetAxis(bool ordinate)
	{
		// True selects the value axis, false the category axis.
		return ordinate ? secondaryAxis : primaryAxis;
	}

	/// <summary>
	/// Returns a shifted or narrowed plot rectangle that leaves room for the first and last
	/// category labels, or Empty when a data table exists or nothing needs changing.
	/// </summary>
	internal System.Drawing.RectangleF GetAxisBounds()
	{
		if (!HasNoDataTable())
			return System.Drawing.RectangleF.Empty;

		var rotation = axisContext.GetLabelFormat().GetTextProperties().GetRotation().GetDegrees();

		// 1.  Measure the chart rectangle width
		System.Drawing.SizeF point = axisContext.MeasureEdgeLabel(true, labelSlotSize);
		System.Drawing.SizeF sizeF = axisContext.MeasureEdgeLabel(false, labelSlotSize);
		var padding = axisContext.GetLabelCenterOffset(point.Width);

		// With several series and a right-hand value axis, the left padding is not pushed to the
		// context, and the rectangle is moved left by any right-side overflow instead.
		var xl = ChartDocument.GetPlotArea().GetSeries().Count > 1 && secondaryAxis.GetPosition() == AxisKind.Right;

		// 2. Truncation of the chart rectangle if necessary
		var x = GetLeftPadding(point.Width, rotation);
		if (!xl)
		{
			context.SetLeftPadding(x);
		}

		var width = xl || (!primaryAxis.Hidden && primaryAxis.HasTickLabels()) ? this.GetRightPadding(sizeF.Width, x, rotation) : 0;
		// Positive dx means right-edge labels would pass the chart's right edge.
		var dx = GetBounds().Right + width - context.GetChartSize().Width;

		// Bar series without that case are always adjusted, even when nothing overflows.
		if (x >= GetBounds().X || dx >= 0 || primaryAxis.GetPrimarySeries().IsBarSeries() && !xl)
		{
			var w = 0f;
			var wTarget = 0f;
			if (!xl)
			{
				w = context.GetChartSize().Width - width - GetBounds().Width;
				wTarget = System.Math.Min(w, GetBounds().X);
			}
			else
			{
				wTarget = System.Math.Max(GetBounds().X - dx, context.GetMinLeft());
			}

			var wt = wTarget;
			// The left edge never falls below the label centring padding or the computed left
			// padding.
			wt = System.Math.Max(wt, padding);
			wt = System.Math.Max(wt, x);

			// 3. Measure the truncation upper border if any
			var ucAdjust = !primaryAxis.Hidden && primaryAxis.HasLabelsOutside() && primaryAxis.IsNearSide() ? point.Height + primaryAxis.GetLabelOffset() : 0;

			// Room left below the plot after outside labels; a negative value shrinks the height
			// by the shortfall.
			var y = context.GetChartSize().Height - GetBounds().Bottom - ucAdjust;
			var height = GetBounds().Height + (y < 0 ? y : 0);

			// Nothing overflows, so no adjustment is returned.
			if (x < GetBounds().X && dx < 0 && y > 0)
			{
				return System.Drawing.RectangleF.Empty;
			}

			// 4. Recalculation of width
			var wv = (wt + GetBounds().Width + width) > context.GetChartSize().Width
				? context.GetChartSize().Width - width - wt
				: GetBounds().Width;

			return new System.Drawing.RectangleF(wt, GetBounds().Y, wv, height);
		}

		return System.Drawing.RectangleF.Empty;
	}

	private float GetLeftPadding(float maxDTableWidth, double rotation)
	{
		bool isIncludeOppositeDTable = secondaryAxis.IsSecondary() && secondaryAxis.HasTickLabels() &&
			secondaryAxis.GetPosition() == AxisKind.Left;

		// Near-side ordinate labels reserve a fixed constant, plus their own width and offset when
		// a secondary-flagged axis sits at the left.
		float padding = secondaryAxis.Hidden || !secondaryAxis.HasTickLabels() || !secondaryAxis.IsNearSide() ? 0 :
			17145 + (isIncludeOppositeDTable ? this.GetOrdinateLabelSize().Width + secondaryAxis.GetLabelOffset() : 0);

		// Labels rotated to negative angles hang entirely left of their tick, unrotated ones only
		// half.
		float leftTickMove = rotation < 0 ? 1f : 0.5f;
		var a = maxDTableWidth * leftTickMove;

		float c = 0;
		bool xl = ChartDocument.GetPlotArea().GetSeries().Count > 1;
		if (rotation == 0 && !primaryAxis.Hidden)
		{
			if (!xl || !isIncludeOppositeDTable)
				c = context.GetMetrics().LineWidth;
		}

		// Between categories the half step already gives room; for example, a label 80 wide at 0°
		// with step 100 needs max(0, 40 - 50) = 0.
		var y = primaryAxis.IsBetweenCategories() ? System.Math.Max(0, a - GetAbscissaStep() / 2) : a + c;
		return System.Math.Max(padding, y);
	}

	private float GetRightPadding(float maxDTableWidth, float borderLeft, double rotation)
	{
		var y = primaryAxis.IsBetweenCategories() ? GetCategoryRightPadding(maxDTableWidth, borderLeft, rotation) : GetRotatedPadding(maxDTableWidth, rotation);
		if (!secondaryAxis.Hidden && !secondaryAxis.IsNearSide() && secondaryAxis.HasTickLabels())
		{
			// A far-side ordinate axis needs at least its label width plus offset and a fixed
			// constant.
			var minimalPadding = 17145 + this.GetOrdinateLabelSize().Width + secondaryAxis.GetLabelOffset();
			y = System.Math.Max(y, minimalPadding);
		}
		return y;
	}

	private float GetCategoryRightPadding(float maxDTableWidth, float borderLeft, double rotation)
	{
		float y;
		if (MathUtil.NearlyEqual(System.Math.Abs(rotation), 90))
		{
			y = 0;
		}
		else if (primaryAxis.GetScale().GetCategoryCount() == primaryAxis.GetScale().GetMajorUnits().Length)
		{
			y = 0;
			if (MathUtil.IsNearZero(rotation) && axisContext.HasManyLabels())
			{
				var x = System.Math.Max(GetBounds().X, borderLeft);
				var w = x + GetBounds().Width > context.GetChartSize().Width ? context.GetChartSize().Width - x : GetBounds().Width;

				var wDelta = w / primaryAxis.GetScale().GetLabelCount() - maxDTableWidth;
				// The padding falls linearly as spare room per label (wDelta) grows: wDelta 0
				// gives 54700, and large wDelta clamps at 0.
				y = System.Math.Max(0, -0.4818f * wDelta + 54700);
			}
			else if (rotation < 0)
			{
				var x = context.GetChartSize().Width / primaryAxis.GetScale().GetCategoryCount();
				// For negative angles, the padding grows with the label line height scaled by the
				// cosine of the normalised angle.
				var yDelta = (float)System.Math.Cos(MathUtil.ToRadians(MathUtil.NormalizeAngle(rotation)));
				var hDelta = AxisLayoutHelper.GetLineHeight(axisContext.GetLabelFormat(), context) * yDelta;
				y = System.Math.Max(0, 1.5f * hDelta - x * .5f + 50800);
			}
		}
		else
		{
			y = GetRotatedPadding(maxDTableWidth, rotation);
		}

		return y;
	}

	private static float GetRotatedPadding(float maxDTableWidth, double rotation)
	{
		float y;
		// Example: a 170-wide edge label needs 100 of padding at 0°, or 238 at ±90°.
		if (MathUtil.IsNearZero(rotation))
			y = maxDTableWidth / 1.7f;
		else if (MathUtil.NearlyEqual(System.Math.Abs(rotation), 90))
			y = maxDTableWidth * 1.4f;
		else if (rotation > 0)
			y = maxDTableWidth * 1.2f;
		else if (rotation < 0)
			y = maxDTableWidth / 1.5f;
		else
			y = 0f;
		return y;
	}

	private float GetCategoryOffset(double iVal)
	{
		// On a discrete log axis, half a category step is measured in log space between the
		// snapped value and its neighbour.
		if (primaryAxis.IsLogScale() && primaryAxis.IsDiscrete() && primaryAxis.IsBetweenCategories())
		{
			double snapped = primaryAxis.GetScale().Snap(iVal);
			// The neighbour is the next category when the value sits exactly on one, and the
			// previous one otherwise.
			double neighbour = snapped + (MathUtil.AreEqual(iVal, snapped) ? 1 : -1);
			double middle = (snapped + neighbour) / 2;
			return ValueDistance(snapped, middle);
		}

		return primaryAxis.IsBetweenCategories() ? GetAbscissaStep() / 2 : 0;
	}

	internal float ValueDistance(double iValPrev, double iVal)
	{
		// Both values are taken relative to the minimum, as ValueToOffset expects.
		var prevPoint = ValueToOffset(iValPrev - primaryAxis.GetScale().GetMinimum());
		var currentPoint = ValueToOffset(iVal - primaryAxis.GetScale().GetMinimum());
		return System.Math.Abs(prevPoint - currentPoint);
	}

	private bool HasNoDataTable()
	{
		return ChartDocument.GetPlotArea().GetDataTable() == null;
	}

	public override AxisKind2 GetSize()
	{
		// Always reports a linear kind.
		return AxisKind2.Linear;
	}
	public override DaeKind GetPadding()
	{
		// Reports the value axis scaling kind.
		return secondaryAxis.Scaling.GetKind();
	}
	public override DaeKind ScaleY()
	{
		// Always throws; no axis-wide y scaling is exposed here.
		throw new System.NotSupportedException(StringTable2.Lookup(-2076762397));
	}

	public override DataPoint[] Ticks
	{
		// Ticks are the value axis major units.
		get { return secondaryAxis.GetScale().GetMajorUnits(); }
	}

	public override float GetMinimum()
	{
		// Always throws, as does GetMaximum.
		throw new System.NotSupportedException(StringTable2.Lookup(-2076762397));
	}
	public override float GetMaximum()
	{
		throw new System.NotSupportedException(StringTable2.Lookup(-2076762397));
	}

	/// <summary>
	/// Width limit for measuring ordinate labels: the full chart width when hidden or far-side, and
	/// half of the bounds' right edge on the near side.
	/// </summary>
	private float GetOrdinateLabelWidth()
	{
		if (!IsVisible())
			return context.GetChartWidth();

		if (secondaryAxis.IsNearSide())
			return GetBounds().Right / 2;

		return context.GetChartSize().Width;
	}

	private double GetOrdinateScale()
	{
		// Pixels per value unit; a height of 200 over a range of 50 gives 4.
		return GetHeight() / secondaryAxis.GetScale().GetRange();
	}
	private double GetAbscissaScale()
	{
		double iValEnd, logBase, scale;
		// A discrete log axis measures width against the log of the category range.
		if (primaryAxis.IsLogScale() && primaryAxis.IsDiscrete())
		{
			logBase = primaryAxis.Scaling.LogBase;
			iValEnd = primaryAxis.GetScale().GetMaximum();
			if (primaryAxis.IsBetweenCategories())
				iValEnd = iValEnd * 2 - 1;

			var iValStart = primaryAxis.GetScale().GetMinimum();

			var logRange = System.Math.Log(iValEnd, logBase) - System.Math.Log(iValStart, logBase);
			scale = GetWidth() / logRange;
		}
		else
		{
			scale = GetWidth() / primaryAxis.GetScale().GetRange();
		}

		return scale;
	}

	private double GetOrdinateCrossDistance()
	{
		// Distance from the axis start (the maximum when reversed) to the cross value; min 0, max
		// 10, cross 3 gives 3, or 7 when reversed.
		return System.Math.Abs(secondaryAxis.ReverseOrder ?
			secondaryAxis.GetScale().GetMaximum() - secondaryAxis.GetScale().GetCrossValue() :
			secondaryAxis.GetScale().GetCrossValue() - secondaryAxis.GetScale().GetMinimum());
	}

	private double GetOrdinateRemainder()
	{
		return secondaryAxis.GetScale().GetRange() - GetOrdinateCrossDistance();
	}

	private double GetAbscissaCrossDistance()
	{
		return System.Math.Abs(primaryAxis.ReverseOrder
			? primaryAxis.GetScale().GetMaximum() - primaryAxis.GetScale().GetCrossValue()
			: primaryAxis.GetScale().GetCrossValue() - primaryAxis.GetScale().GetMinimum());
	}

	private double GetAbscissaRemainder()
	{
		// Distance from the cross value to the axis end, the counterpart of
		// GetAbscissaCrossDistance.
		return System.Math.Abs(primaryAxis.ReverseOrder ?
			primaryAxis.GetScale().GetCrossValue() - primaryAxis.GetScale().GetMinimum() :
			primaryAxis.GetScale().GetMaximum() - primaryAxis.GetScale().GetCrossValue());
	}

	/// <summary>
	/// Gets the distance between ticks for ordinates
	/// </summary>
	private float GetOrdinateStep()
	{
		// Five major units over a height of 200 give a step of 50.
		return GetHeight() / (secondaryAxis.GetScale().GetMajorUnits().Length - 1);
	}

	private float GetOrdinateLabelStep()
	{
		return GetHeight() / (secondaryAxis.GetScale().GetLabelCount() - 1);
	}

	private int GetOrdinateLabelSpacing()
	{
		// The category label height sets the spacing: the maximum height when unrotated labels
		// wrap taller than it, otherwise one line height.
		var x = MathUtil.IsNearZero(primaryAxis.GetLabelRotation()) &&
				MathUtil.IsGreater(abscissaLabelSize.Height, primaryAxis.GetLabelMetrics().GetMaxHeight())
			? primaryAxis.GetLabelMetrics().GetMaxHeight()
			: primaryAxis.GetLabelMetrics().GetLineHeight();

		// A data table doubles the room per ordinate label.
		var width = ChartDocument.GetPlotArea().GetDataTable() != null ? GetOrdinateLabelStep() * 2 : GetOrdinateLabelStep();
		return AxisLayoutHelper.GetSpacing(width, x);
	}

	/// <summary>
	/// Gets the distance between ticks for abscissa
	/// </summary>
	protected float GetAbscissaStep()
	{
		return GetWidth() / (primaryAxis.GetScale().GetMajorUnits().Length - 1);
	}

	private float GetAbscissaLabelStep()
	{
		return GetWidth() / (primaryAxis.GetScale().GetLabelCount() - 1);
	}

	protected bool IsCompactLayout()
	{
		// Compact only for visible plot-only charts whose transform scale is not 100.
		return chartContext.IsPlotOnly() && IsVisible() && !MathUtil.NearlyEqual(GetTransform().GetScale(), 100);
	}

	private int GetLabelSpacing()
	{
		// An explicit spacing wins; automatic spacing is computed only when the major unit is also
		// automatic, and is otherwise 1.
		return !primaryAxis.TickLabels.IsAutoSpacing ? primaryAxis.TickLabels.Spacing
			: primaryAxis.MajorUnitIsAuto ? this.ComputeAutoLabelSpacing()
			: 1;
	}

	private int ComputeAutoLabelSpacing()
	{
		// padding
		float labelHeight = !primaryAxis.IsBetweenCategories()
			? GetLabelAreaSize().Width
			: 0;

		// Labels on tick marks add one label width of overhang to the available length.
		var totalLabelHeight = (IsVisible() && !IsCompactLayout() ? GetBounds().Width : GetWidth()) + labelHeight;
		float maxLabelHeight = (totalLabelHeight) / primaryAxis.GetScale().GetLabelCount();
		var labelsCount = axisContext.GetLabelBreakCount(maxLabelHeight, this.GetAbscissaLabelStep(), this.GetLabelAreaSize());

		return labelsCount;
	}

	private float GetOrdinateHalfStep()
	{
		// Non-zero only when value-axis labels sit between categories.
		return secondaryAxis.IsBetweenCategories() ? GetOrdinateStep() / 2 : 0;
	}

	private System.Drawing.SizeF GetOrdinateLabelSize()
	{
		// Measured once and reused on later calls.
		if (ordinateLabelSize.IsEmpty)
			ordinateLabelSize = MeasureOrdinateLabelSize(GetOrdinateLabelWidth());

		return ordinateLabelSize;
	}

	protected System.Drawing.SizeF GetLabelAreaSize()
	{
		// Filled by a full-width measurement when MeasureAbscissaLabels has not yet run.
		if (abscissaLabelSize.IsEmpty)
			abscissaLabelSize = this.MeasureAbscissaLabelSize(GetWidth());

		return abscissaLabelSize;
	}
}
