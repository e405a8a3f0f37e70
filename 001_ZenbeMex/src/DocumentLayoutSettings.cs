/*
 * Holds page layout choices: the constructor sets defaults, Load overwrites them from a sorted
 * string dictionary, and the getters return them. Most getters convert a stored enum code into a
 * drawing-library type on each call, and those conversions throw InvalidOperationException for
 * codes they do not map. The four margins and the placer stay null until Load runs, so Load must
 * come before reading them.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class DocumentLayoutSettings
{
	private ThemeAlignmentPlacer options;
	private PageOrientation pageOrientation;
	private BorderLine topMargin;
	private BorderLine bottomMargin;
	private BorderLine leftMargin;
	private BorderLine rightMargin;
	private AlignmentCode2 titleAlignment;
	private AlignmentCode2 subtitleAlignment;
	private AlignmentCode2 bodyAlignment;
	private AlignmentCode2 footerAlignment;
	private int columnCount;
	private CaseKind keepTogether;
	private CaseKind keepWithNext;
	private LaneKind tabAlignment;
	private LaneKind lineAlignment;
	/// <summary>
	/// The constructor does not set this field, so it holds its enum default of zero until Load
	/// finds its key.
	/// </summary>
	private OrientationCode textOrientation;

	public DocumentLayoutSettings()
	{
		pageOrientation = PageOrientation.Landscape;
		topMargin = null;
		bottomMargin = null;
		leftMargin = null;
		rightMargin = null;
		titleAlignment = AlignmentCode2.Center;
		subtitleAlignment = AlignmentCode2.Center;
		bodyAlignment = AlignmentCode2.Center;
		footerAlignment = AlignmentCode2.Center;
		// Because this starts at 2, IsSingleColumn is false until Load reads a value of 1.
		columnCount = 2;
		keepTogether = CaseKind.Disabled;
		keepWithNext = CaseKind.Disabled;
		tabAlignment = LaneKind.Middle;
		lineAlignment = LaneKind.Top;
	}

	/// <summary>
	/// Each optional key is checked with ContainsKey first, so a missing entry keeps the
	/// constructor default or the value from an earlier Load.
	/// </summary>
	public void Load(SortedStringList<string> d)
	{
		if (d.ContainsKey(StringTable.Get(1247162329)))
		{
			pageOrientation = EnumTables.ParsePlanKind(d[StringTable.Get(1247162329)]);
		}
		// Margins are rebuilt on every call, even when the key is missing; in that case the
		// fallback literal is used, for example 15.0 for top.
		topMargin = ReadMargin(d, StringTable.Get(1247162313), 15.0);
		bottomMargin = ReadMargin(d, StringTable.Get(1247162297), 35.0);
		leftMargin = ReadMargin(d, StringTable.Get(1247162280), 90.0);
		rightMargin = ReadMargin(d, StringTable.Get(1247162267), 90.0);
		if (d.ContainsKey(StringTable.Get(1247162261)))
		{
			titleAlignment = EnumTables.ParseTrackKind(d[StringTable.Get(1247162261)]);
		}
		if (d.ContainsKey(StringTable.Get(1247162233)))
		{
			subtitleAlignment = EnumTables.ParseTrackKind(d[StringTable.Get(1247162233)]);
		}
		if (d.ContainsKey(StringTable.Get(1247162221)))
		{
			bodyAlignment = EnumTables.ParseTrackKind(d[StringTable.Get(1247162221)]);
		}
		if (d.ContainsKey(StringTable.Get(1247162199)))
		{
			footerAlignment = EnumTables.ParseTrackKind(d[StringTable.Get(1247162199)]);
		}
		// Passes 2, 1 and 2 after the key; only a result of exactly 1 makes IsSingleColumn true.
		columnCount = OptionReader.GetInt(d, StringTable.Get(1247162169), 2, 1, 2);
		if (d.ContainsKey(StringTable.Get(1247162159)))
		{
			keepTogether = EnumTables.ParseCaseKind(d[StringTable.Get(1247162159)]);
		}
		if (d.ContainsKey(StringTable.Get(1247162140)))
		{
			keepWithNext = EnumTables.ParseCaseKind(d[StringTable.Get(1247162140)]);
		}
		if (d.ContainsKey(StringTable.Get(1247162119)))
		{
			tabAlignment = EnumTables.ParseLaneKind(d[StringTable.Get(1247162119)]);
		}
		if (d.ContainsKey(StringTable.Get(1247162100)))
		{
			lineAlignment = EnumTables.ParseLaneKind(d[StringTable.Get(1247162100)]);
		}
		if (d.ContainsKey(StringTable.Get(1247162079)))
		{
			textOrientation = EnumTables.ParseSpanKind(d[StringTable.Get(1247162079)]);
		}
		// The placer is built from the whole dictionary, not from the fields set above.
		options = ThemeAlignmentPlacer.FromSettings(d);
	}

	private static BorderLine ReadMargin(SortedStringList<string> d, string e, double x)
	{
		// Passes x, 0 and 1000 to GetDouble, converts the number with ToPercent, and wraps it in a
		// FirstLineIndent, which the margin getters return.
		return new FirstLineIndent(OptionReader.ToPercent(OptionReader.GetDouble(d, e, x, 0, 1000)));
	}

	/// <summary>
	/// Because each getter calls this conversion, an unmapped alignment code fails when it is read,
	/// not during Load.
	/// </summary>
	private static ParagraphAlignment ToParagraphAlignment(AlignmentCode2 d)
	{
		switch (d)
		{
		case AlignmentCode2.Center:
			return ParagraphAlignment.Center;
		case AlignmentCode2.Left:
			return ParagraphAlignment.Left;
		case AlignmentCode2.Right:
			return ParagraphAlignment.Right;
		default:
			throw new InvalidOperationException(StringTable.Get(1247162057));
		}
	}

	/// <summary>
	/// Bottom, Middle and Top each map to the anchor of the same name; any other lane code throws.
	/// </summary>
	private static AnchorCode ToAnchor(LaneKind d)
	{
		switch (d)
		{
		case LaneKind.Bottom:
			return AnchorCode.Bottom;
		case LaneKind.Middle:
			return AnchorCode.Middle;
		case LaneKind.Top:
			return AnchorCode.Top;
		default:
			throw new InvalidOperationException(StringTable.Get(1247162024));
		}
	}

	public ThemeAlignmentPlacer GetOptions()
	{
		return options;
	}

	public PageOrientation GetPageOrientation()
	{
		return pageOrientation;
	}

	public BorderLine GetTopMargin()
	{
		return topMargin;
	}

	public BorderLine GetBottomMargin()
	{
		return bottomMargin;
	}

	public BorderLine GetLeftMargin()
	{
		return leftMargin;
	}

	public BorderLine GetRightMargin()
	{
		return rightMargin;
	}

	public ParagraphAlignment GetTitleAlignment()
	{
		return ToParagraphAlignment(titleAlignment);
	}

	public ParagraphAlignment GetSubtitleAlignment()
	{
		return ToParagraphAlignment(subtitleAlignment);
	}

	public ParagraphAlignment GetBodyAlignment()
	{
		return ToParagraphAlignment(bodyAlignment);
	}

	public ParagraphAlignment GetFooterAlignment()
	{
		return ToParagraphAlignment(footerAlignment);
	}

	public bool IsSingleColumn()
	{
		return columnCount == 1;
	}

	/// <summary>
	/// Only Enabled counts; every other code returns false.
	/// </summary>
	public bool IsKeepTogether()
	{
		return keepTogether == CaseKind.Enabled;
	}

	public bool IsKeepWithNext()
	{
		return keepWithNext == CaseKind.Enabled;
	}

	public AnchorCode GetTabAlignment()
	{
		return ToAnchor(tabAlignment);
	}

	public AnchorCode GetLineAlignment()
	{
		return ToAnchor(lineAlignment);
	}

	/// <summary>
	/// Only Horizontal and Downward are mapped, so a field never set by Load throws here unless
	/// zero is one of those two.
	/// </summary>
	public ShapeTextOrientation GetTextOrientation()
	{
		switch (textOrientation)
		{
		case OrientationCode.Horizontal:
			return ShapeTextOrientation.Horizontal;
		case OrientationCode.Downward:
			return ShapeTextOrientation.Downward;
		default:
			throw new InvalidOperationException(StringTable.Get(1247161985));
		}
	}
}
