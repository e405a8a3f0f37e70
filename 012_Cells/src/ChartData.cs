/*
 * Holds the settings of one group of sparklines and owns the FeatureList of its sparklines. Most
 * boolean options share one int, flags, each as a single bit. Two bit pairs act as three-way axis
 * modes: dirty and locked for the max axis, stale and visible for the min axis. The formula is
 * stored compiled in formulaData and decoded through the owning worksheet's workbook. The copy
 * methods first run CopySettings and then append new CellRangeRenderer copies, so sparklines
 * already in the target are kept.
 */
using System;
using System.ComponentModel;

internal sealed class ChartData
{
	/// <summary>
	/// Created in both constructors; the single-argument constructor leaves it without a range or
	/// location.
	/// </summary>
	private FeatureList sparklines;
	private double lineWeight = 0.75;
	[Tracked]
	internal GroupCollection owner;
	/// <summary>
	/// Bit layout: 1 enabled, 2 and 4 display-blanks mode, 8 first point, 16 markers, 32 series
	/// line, 64 high points, 128 low points, 256 negative points, 512 axis line, 1024 hidden data,
	/// 2048 dirty, 4096 stale, 8192 locked, 16384 visible, 32768 last point.
	/// </summary>
	internal int flags;
	private Axis groupType;
	private Fill3 seriesColor;
	private Fill3 negativeColor;
	private Fill3 markersColor;
	private Fill3 highPointColor;
	private Fill3 lowPointColor;
	private Fill3 firstPointColor;
	private Fill3 lastPointColor;
	private Fill3 axisColor;
	internal byte[] formulaData;
	internal double minAxisValue;
	internal double maxAxisValue;
	#region Constructor
	internal ChartData(GroupCollection groups, Axis type, string dataRange, bool isVertical, CellRange6 location)
	{
		owner = groups;
		groupType = type;
		// Only column groups start with negative points shown. InitializeFlags only ORs bits in,
		// so this bit survives it.
		if (type == Axis.Column)
		{
			SetShowNegativePoints(true);
		}
		sparklines = new FeatureList(this, dataRange, isVertical, location);
		SetAxisSettings(0);
		InitializeFlags();
	}
	internal ChartData(GroupCollection groups)
	{
		owner = groups;
		InitializeFlags();
		sparklines = new FeatureList(this);
	}
	#endregion
	private void InitializeFlags()
	{
		// With dirty (2048) and stale (4096) set, a new group reports ModeKind5.Yes from both
		// GetMaxAxisType and GetMinAxisType.
		flags |= 2048;
		flags |= 4096;
	}
	public void SetSparklineFormula(string dataRange, bool isVertical, CellRange6 location)
	{
		sparklines.ahup(dataRange, isVertical, location);
	}
	internal bool IsEnabled()
	{
		return (flags & 1) != 0;
	}
	internal void SetEnabled(bool value)
	{
		if (value)
		{
			flags |= 1;
		}
		else
		{
			// -2 is every bit except 1, so only the enabled bit is cleared. The other setters use
			// the same pattern, for example -17 clears only 16.
			flags &= -2;
		}
	}
	public AxisSettings2 GetAxisSettings()
	{
		return SparklineExtensions.bvfz(this);
	}
	public void SetAxisSettings(AxisSettings2 value)
	{
		SparklineExtensions.bvfz(this, value);
	}
	[Obsolete("Use SparklineGroup.Sparklines property instead.")]
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), InternalUse]
	public FeatureList LegacySparklines
	{
		get
		{
			return sparklines;
		}
	}
	public FeatureList GetSparklines()
	{
		return sparklines;
	}
	public Axis GetGroupType()
	{
		return groupType;
	}
	public void SetGroupType(Axis value)
	{
		groupType = value;
	}
	public Legend GetDisplayBlanksAs()
	{
		// Bits 2 and 4 form a two-bit field. The value 6, with both bits set, is not written by
		// the setter and falls to the default, Line.
		switch (flags & 6)
		{
			case 0:
				return Legend.Line;
			case 2:
				return Legend.Column;
			case 4:
				return Legend.WinLoss;
			default:
				return Legend.Line;
		}
	}
	public void SetDisplayBlanksAs(Legend value)
	{
		int num = 0;
		switch (value)
		{
			case Legend.Line:
				num = 0;
				break;
			case Legend.Column:
				num = 2;
				break;
			case Legend.WinLoss:
				num = 4;
				break;
		}
		// -7 clears bits 2 and 4 before the new mode is ORed in. For example, flags 6150 becomes
		// 6144, then 6146 after storing Column.
		flags &= -7;
		flags |= num;
	}
	public bool ShowHiddenData()
	{
		return (flags & 1024) != 0;
	}
	public void SetShowHiddenData(bool value)
	{
		if (value)
		{
			flags |= 1024;
		}
		else
		{
			flags &= -1025;
		}
	}
	internal bool IsDirty()
	{
		return (flags & 2048) != 0;
	}
	internal void SetDirty(bool value)
	{
		if (value)
		{
			flags |= 2048;
		}
		else
		{
			flags &= -2049;
		}
	}
	internal bool IsStale()
	{
		return (flags & 4096) != 0;
	}
	internal void SetStale(bool value)
	{
		if (value)
		{
			flags |= 4096;
		}
		else
		{
			flags &= -4097;
		}
	}
	internal bool IsLocked()
	{
		return (flags & 8192) != 0;
	}
	internal void SetLocked(bool value)
	{
		if (value)
		{
			flags |= 8192;
		}
		else
		{
			flags &= -8193;
		}
	}
	internal bool IsVisible()
	{
		return (flags & 16384) != 0;
	}
	internal void SetVisible(bool value)
	{
		if (value)
		{
			flags |= 16384;
		}
		else
		{
			flags &= -16385;
		}
	}
	public bool ShowMarkers()
	{
		return (flags & 16) != 0;
	}
	public void SetShowMarkers(bool value)
	{
		if (value)
		{
			flags |= 16;
		}
		else
		{
			flags &= -17;
		}
	}
	public Fill3 GetSeriesColor()
	{
		return seriesColor;
	}
	public void SetSeriesColor(Fill3 value)
	{
		// A null argument is ignored, so a color cannot be cleared through this setter. The other
		// point-color setters behave the same way, but SetAxisColor accepts null.
		if (value == null)
		{
			return;
		}
		seriesColor = value;
	}
	public bool ShowSeriesLine()
	{
		return (flags & 32) != 0;
	}
	public void SetShowSeriesLine(bool value)
	{
		if (value)
		{
			flags |= 32;
		}
		else
		{
			flags &= -33;
		}
	}
	public Fill3 GetNegativeColor()
	{
		return negativeColor;
	}
	public void SetNegativeColor(Fill3 value)
	{
		if (value == null)
		{
			return;
		}
		negativeColor = value;
	}
	public bool ShowNegativePoints()
	{
		return (flags & 256) != 0;
	}
	public void SetShowNegativePoints(bool value)
	{
		if (value)
		{
			flags |= 256;
		}
		else
		{
			flags &= -257;
		}
	}
	public Fill3 GetMarkersColor()
	{
		return markersColor;
	}
	public void SetMarkersColor(Fill3 value)
	{
		if (value == null)
		{
			return;
		}
		markersColor = value;
	}
	public bool ShowHighPoints()
	{
		return (flags & 64) != 0;
	}
	public void SetShowHighPoints(bool value)
	{
		if (value)
		{
			flags |= 64;
		}
		else
		{
			flags &= -65;
		}
	}
	public Fill3 GetHighPointColor()
	{
		return highPointColor;
	}
	public void SetHighPointColor(Fill3 value)
	{
		if (value == null)
		{
			return;
		}
		highPointColor = value;
	}
	public bool ShowLowPoints()
	{
		return (flags & 128) != 0;
	}
	public void SetShowLowPoints(bool value)
	{
		if (value)
		{
			flags |= 128;
		}
		else
		{
			flags &= -129;
		}
	}
	public Fill3 GetLowPointColor()
	{
		return lowPointColor;
	}
	public void SetLowPointColor(Fill3 value)
	{
		if (value == null)
		{
			return;
		}
		lowPointColor = value;
	}
	public bool ShowFirstPoint()
	{
		return (flags & 8) != 0;
	}
	public void SetShowFirstPoint(bool value)
	{
		if (value)
		{
			flags |= 8;
		}
		else
		{
			flags &= -9;
		}
	}
	public Fill3 GetFirstPointColor()
	{
		return firstPointColor;
	}
	public void SetFirstPointColor(Fill3 value)
	{
		if (value == null)
		{
			return;
		}
		firstPointColor = value;
	}
	public Fill3 GetLastPointColor()
	{
		return lastPointColor;
	}
	public void SetLastPointColor(Fill3 value)
	{
		if (value == null)
		{
			return;
		}
		lastPointColor = value;
	}
	public bool ShowLastPoint()
	{
		return (flags & 32768) != 0;
	}
	public void SetShowLastPoint(bool value)
	{
		if (value)
		{
			flags |= 32768;
		}
		else
		{
			flags &= -32769;
		}
	}
	public double GetLineWeight()
	{
		// Only the returned value is rounded: a stored 1.234 reads back as 1.23, while the field
		// keeps 1.234. The default is 0.75.
		return Math.Round(lineWeight, 2);
	}
	public void SetLineWeight(double value)
	{
		// Zero is accepted. Only values below zero throw, and the stored weight stays unchanged
		// when they do.
		if (value < 0.0)
		{
			throw new FormulaException(ErrorKind.InvalidData, "Negative values aren't allowed.");
		}
		lineWeight = value;
	}
	public Fill3 GetAxisColor()
	{
		return axisColor;
	}
	public void SetAxisColor(Fill3 value)
	{
		axisColor = value;
	}
	public bool ShowAxisLine()
	{
		return (flags & 512) != 0;
	}
	public void SetShowAxisLine(bool value)
	{
		if (value)
		{
			flags |= 512;
		}
		else
		{
			flags &= -513;
		}
	}
	public string GetFormulaText()
	{
		// When no formula was ever compiled, or it was cleared, the result is null rather than an
		// empty string.
		if (formulaData == null)
		{
			return null;
		}
		Worksheet3 worksheet = owner.GetOwner();
		CompositeAccessor accessor = worksheet.workbook.bcvu();
		// Decodes the stored bytes to text through the workbook accessor, then passes the result
		// through ColorCodec.StripAssignment.
		return ColorCodec.StripAssignment(accessor.DecodeText(-1, -1, formulaData, 0, 0, false, false, -1));
	}
	public void SetFormulaText(string formula)
	{
		// The group is disabled first, so a null or empty formula leaves it disabled with no
		// formula data.
		SetEnabled(false);
		if (formula == null)
		{
			formulaData = null;
			return;
		}
		if (string.IsNullOrEmpty(formula))
		{
			formulaData = null;
			return;
		}
		Worksheet3 worksheet = sparklines.ahup().owner.GetOwner();
		// Compiles the text against the worksheet reached through the sparkline list's owner, not
		// through the owner field.
		formulaData = worksheet.workbook.bcww().annx(worksheet.orp(), formula, 0, 0, (Counter)0, (CellFlags)32, false, true, true);
		CellRange4 range = CreateRenderData();
		SetEnabled(true);
		// This check runs after formulaData has been stored and the enabled bit set, so both stay
		// as they are when the exception is thrown. A range 1 cell wide or 1 cell high passes, for
		// example 1×5 or 1×1, while 3×4 throws.
		if (range.Width() != 1 && range.Height() != 1)
		{
			throw new FormulaException(ErrorKind.Sparkline, "You must select 1 cell or a range.");
		}
	}
	internal CellRange4 CreateRenderData()
	{
		// Returns null when there is no formula. Otherwise it resolves the compiled bytes to a
		// range on the owning worksheet.
		if (formulaData == null)
		{
			return null;
		}
		Worksheet3 worksheet = sparklines.ahup().owner.GetOwner();
		return GlyphLookup.FindFirst((Context2)5, this, true, formulaData, 0, -1, 0, 0, worksheet.workbook, worksheet.orp());
	}
	public ModeKind5 GetMaxAxisType()
	{
		// Dirty takes priority over locked. When neither bit is set the result is No, and locked
		// alone gives Day.
		if (IsDirty())
		{
			return ModeKind5.Yes;
		}
		if (!IsLocked())
		{
			return ModeKind5.No;
		}
		return ModeKind5.Day;
	}
	public void SetMaxAxisType(ModeKind5 value)
	{
		// Day stores locked only, and No clears both bits. Any other value, including Yes, sets
		// dirty and clears locked, so each value reads back unchanged through GetMaxAxisType.
		if (value != ModeKind5.Day)
		{
			if (value == ModeKind5.No)
			{
				SetDirty(false);
				SetLocked(false);
				return;
			}
		}
		else
		{
			SetDirty(false);
			SetLocked(true);
			return;
		}
		SetDirty(true);
		SetLocked(false);
	}
	public double GetMinAxisValue()
	{
		return minAxisValue;
	}
	public void SetMinAxisValue(double value)
	{
		minAxisValue = value;
		SetMaxAxisType(ModeKind5.No);
	}
	public ModeKind5 GetMinAxisType()
	{
		// Same scheme as GetMaxAxisType, using the stale and visible bits.
		if (IsStale())
		{
			return ModeKind5.Yes;
		}
		if (!IsVisible())
		{
			return ModeKind5.No;
		}
		return ModeKind5.Day;
	}
	public void SetMinAxisType(ModeKind5 value)
	{
		// Day stores visible only, and No clears both bits. Any other value sets stale and clears
		// visible.
		if (value != ModeKind5.Day)
		{
			if (value == ModeKind5.No)
			{
				SetStale(false);
				SetVisible(false);
				return;
			}
		}
		else
		{
			SetStale(false);
			SetVisible(true);
			return;
		}
		SetStale(true);
		SetVisible(false);
	}
	public double GetMaxAxisValue()
	{
		return maxAxisValue;
	}
	public void SetMaxAxisValue(double value)
	{
		maxAxisValue = value;
		SetMinAxisType(ModeKind5.No);
	}
	internal void CopyWithinRange(ChartData source, CellRange4 sourceRange, CellRange4 targetRange, CopyContext context)
	{
		CopySettings(source, context);
		for (int i = 0; i < source.sparklines.Count; i++)
		{
			CellRangeRenderer sparkline = source.sparklines[i];
			CellRange6 area = sourceRange.Area();
			// A sparkline is copied when its start cell lies inside the source area, bounds
			// included. With rows 2–5 and columns 1–3, a start at (4,2) is copied and one at (6,2)
			// is skipped.
			if (area.bhlw <= sparkline.GetStartRow())
			{
				if (area.bhlx >= sparkline.GetStartRow())
				{
					if (area.bhly <= sparkline.GetStartColumn())
					{
						if (area.bhlz >= sparkline.GetStartColumn())
						{
							// The copy is added to this group's list before CopyAreaFrom fills it
							// in.
							CellRangeRenderer copy = new CellRangeRenderer(sparklines);
							sparklines.ahup(copy);
							copy.CopyAreaFrom(sparkline, sourceRange, targetRange, context);
						}
					}
				}
			}
		}
	}
	internal void CopyByRowOrColumn(ChartData source, bool byRow, int start, int destination, int count, CopyContext context)
	{
		CopySettings(source, context);
		for (int i = 0; i < source.sparklines.Count; i++)
		{
			CellRangeRenderer sparkline = source.sparklines[i];
			// byRow picks whether the start row or the start column is tested against the moved
			// band.
			int index = byRow ? sparkline.GetStartRow() : sparkline.GetStartColumn();
			if (index >= start)
			{
				// The band runs from start to start+count-1. For start 3 and count 2, indexes 3
				// and 4 are copied.
				if (index <= start + count - 1)
				{
					CellRangeRenderer copy = new CellRangeRenderer(sparklines);
					sparklines.ahup(copy);
					copy.CopyShiftedFrom(sparkline, byRow, start, destination, count, context);
				}
			}
		}
	}
	internal void CopySettings(ChartData source, CopyContext context)
	{
		// All flag bits are replaced at once, including enabled and the axis-mode pairs. The
		// sparkline list itself is not touched here.
		flags = source.flags;
		highPointColor = CloneFill(source.highPointColor, context);
		seriesColor = CloneFill(source.seriesColor, context);
		axisColor = CloneFill(source.axisColor, context);
		// The byte array is assigned by reference, so source and target share the same formulaData
		// array.
		formulaData = source.formulaData;
		lowPointColor = CloneFill(source.lowPointColor, context);
		lineWeight = source.lineWeight;
		negativeColor = CloneFill(source.negativeColor, context);
		firstPointColor = CloneFill(source.firstPointColor, context);
		markersColor = CloneFill(source.markersColor, context);
		lastPointColor = CloneFill(source.lastPointColor, context);
		groupType = source.groupType;
		minAxisValue = source.minAxisValue;
		maxAxisValue = source.maxAxisValue;
	}
	internal void CloneWithSparklines(ChartData source, CopyContext context)
	{
		CopySettings(source, context);
		for (int i = 0; i < source.sparklines.Count; i++)
		{
			CellRangeRenderer sparkline = source.sparklines[i];
			CellRangeRenderer copy = new CellRangeRenderer(sparklines);
			sparklines.ahup(copy);
			copy.CopyFrom(sparkline, context);
		}
	}
	/// <summary>
	/// Null stays null. Any other fill becomes a new Fill3, obtained through this group's
	/// worksheet, that copies the source via the copy context.
	/// </summary>
	private Fill3 CloneFill(Fill3 source, CopyContext context)
	{
		if (source == null)
		{
			return null;
		}
		Fill3 fill = owner.GetOwner().oph().apnr();
		fill.CopyFrom(source, context);
		return fill;
	}
}
