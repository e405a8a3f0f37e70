/// <summary>
/// Maps chart setting strings to enum members, one method per setting. Each method compares the
/// input with strings fetched from StringTable2 by integer key and returns the member tied to the
/// matching string, or a fixed fallback member when none matches; ParseAxisBound instead hands
/// unmatched input to NumberFormatter3.ParseDouble. Comparisons use string equality, so matching is
/// exact and case-sensitive. The methods share no state and may be called in any order. Some keys
/// recur across methods: -2076936680 yields the None member in ParseErrorBarType, ParseErrorAmount,
/// ParseTrendlineType and ParseFillType.
/// </summary>
internal static class ChartValueParser
{
	/// <summary>
	/// Keys are tested in order; the first key yields NearAxis, the same member as the fallback, so
	/// only the other three keys change the result, giving NearAxisOtherSide, OutsideEnd and
	/// OutsideStart.
	/// </summary>
	internal static AxisPosition ParseAxisPosition(string value)
	{
		if (!(value == StringTable2.Lookup(-2076303394)))
		{
			if (!(value == StringTable2.Lookup(-2076303410)))
			{
				if (!(value == StringTable2.Lookup(-2076303381)))
				{
					if (!(value == StringTable2.Lookup(-2076303847)))
					{
						return AxisPosition.NearAxis;
					}
					return AxisPosition.OutsideStart;
				}
				return AxisPosition.OutsideEnd;
			}
			return AxisPosition.NearAxisOtherSide;
		}
		return AxisPosition.NearAxis;
	}

	/// <summary>
	/// The first key gives double.MaxValue and the second double.MinValue; any other text,
	/// including empty or null, goes to NumberFormatter3.ParseDouble, and its result or exception
	/// passes through unchanged.
	/// </summary>
	internal static double ParseAxisBound(string value)
	{
		if (!(value == StringTable2.Lookup(-2076934422)))
		{
			if (!(value == StringTable2.Lookup(-2077014167)))
			{
				return NumberFormatter3.ParseDouble(value);
			}
			return double.MinValue;
		}
		return double.MaxValue;
	}

	/// <summary>
	/// Both the first key and unmatched input give None; key -2076323457 gives Percentage here, and
	/// ParseErrorAmount maps the same key to ArrowStyle.Percentage.
	/// </summary>
	internal static ProgressDisplay ParseErrorBarType(string value)
	{
		if (!(value == StringTable2.Lookup(-2076936680)))
		{
			if (!(value == StringTable2.Lookup(-2076323457)))
			{
				if (!(value == StringTable2.Lookup(-2076847359)))
				{
					if (!(value == StringTable2.Lookup(-2076303859)))
					{
						return ProgressDisplay.None;
					}
					return ProgressDisplay.ValueAndPercentage;
				}
				return ProgressDisplay.Value;
			}
			return ProgressDisplay.Percentage;
		}
		return ProgressDisplay.None;
	}

	/// <summary>
	/// Null returns None at once. Otherwise the length, and for lengths 8 and 10 also the first
	/// character, picks a single candidate key, so each input meets at most one full string
	/// comparison; a length or character with no case falls through to None.
	/// </summary>
	internal static ArrowStyle ParseErrorAmount(string value)
	{
		if (value != null)
		{
			switch (value.Length)
			{
			case 8:
				switch (value[0])
				{
				case 'c':
					if (value == StringTable2.Lookup(-2076303830))
					{
						return ArrowStyle.Constant;
					}
					break;
				case 'v':
					if (value == StringTable2.Lookup(-2076303781))
					{
						return ArrowStyle.Variance;
					}
					break;
				}
				break;
			case 10:
				switch (value[0])
				{
				case 'c':
					if (value == StringTable2.Lookup(-2076304518))
					{
						return ArrowStyle.CellRange;
					}
					break;
				// Example: a 10-character input beginning with 'p' is compared only with key
				// -2076323457; if equal it gives Percentage, otherwise the breaks lead to the
				// final None.
				case 'p':
					if (value == StringTable2.Lookup(-2076323457))
					{
						return ArrowStyle.Percentage;
					}
					break;
				}
				break;
			case 12:
				if (value == StringTable2.Lookup(-2076303788))
				{
					return ArrowStyle.ErrorMargin;
				}
				break;
			// This is the shared None key, so it returns the same member as the fallback.
			case 4:
				if (value == StringTable2.Lookup(-2076936680))
				{
					return ArrowStyle.None;
				}
				break;
			case 18:
				if (value == StringTable2.Lookup(-2076303751))
				{
					return ArrowStyle.StandardDeviation;
				}
				break;
			case 14:
				if (value == StringTable2.Lookup(-2076303776))
				{
					return ArrowStyle.StandardError;
				}
				break;
			}
		}
		return ArrowStyle.None;
	}

	/// <summary>
	/// Two keys give BSpline and CubicSpline; any other value gives None.
	/// </summary>
	internal static CurveInterpolation ParseSplineType(string value)
	{
		if (!(value == StringTable2.Lookup(-2076303733)))
		{
			if (!(value == StringTable2.Lookup(-2076303740)))
			{
				return CurveInterpolation.None;
			}
			return CurveInterpolation.CubicSpline;
		}
		return CurveInterpolation.BSpline;
	}

	/// <summary>
	/// The first key and unmatched input both give SideBySide; the second key gives StaggerEven and
	/// the third StaggerOdd.
	/// </summary>
	internal static StaggerMode ParseBarLayout(string value)
	{
		if (!(value == StringTable2.Lookup(-2076303703)))
		{
			if (!(value == StringTable2.Lookup(-2076303650)))
			{
				if (!(value == StringTable2.Lookup(-2076303677)))
				{
					return StaggerMode.SideBySide;
				}
				return StaggerMode.StaggerOdd;
			}
			return StaggerMode.StaggerEven;
		}
		return StaggerMode.SideBySide;
	}

	/// <summary>
	/// Uses the same length-then-first-character dispatch as ParseErrorAmount, here for lengths 6
	/// and 11. The fallback is Outside, which is also what the length-7 key returns, so null,
	/// unknown text and that key all give the same result.
	/// </summary>
	internal static LabelPlacement ParseLabelPosition(string value)
	{
		if (value != null)
		{
			switch (value.Length)
			{
			case 6:
				switch (value[0])
				{
				case 'b':
					if (value == StringTable2.Lookup(-2076799589))
					{
						return LabelPlacement.Bottom;
					}
					break;
				case 'c':
					if (value == StringTable2.Lookup(-2076873741))
					{
						return LabelPlacement.Center;
					}
					break;
				case 'i':
					if (value == StringTable2.Lookup(-2076799678))
					{
						return LabelPlacement.Inside;
					}
					break;
				}
				break;
			case 11:
				switch (value[0])
				{
				case 'b':
					if (value == StringTable2.Lookup(-2076303643))
					{
						return LabelPlacement.BottomLeft;
					}
					break;
				case 'n':
					if (value == StringTable2.Lookup(-2076307189))
					{
						return LabelPlacement.NearOrigin;
					}
					break;
				}
				break;
			case 13:
				if (value == StringTable2.Lookup(-2076303631))
				{
					return LabelPlacement.AvoidOverlap;
				}
				break;
			case 12:
				if (value == StringTable2.Lookup(-2076307143))
				{
					return LabelPlacement.BottomRight;
				}
				break;
			case 4:
				if (value == StringTable2.Lookup(-2076939395))
				{
					return LabelPlacement.Left;
				}
				break;
			case 7:
				if (value == StringTable2.Lookup(-2076799619))
				{
					return LabelPlacement.Outside;
				}
				break;
			case 5:
				if (value == StringTable2.Lookup(-2076799633))
				{
					return LabelPlacement.Right;
				}
				break;
			case 3:
				if (value == StringTable2.Lookup(-2076939414))
				{
					return LabelPlacement.Top;
				}
				break;
			case 8:
				if (value == StringTable2.Lookup(-2076307154))
				{
					return LabelPlacement.TopLeft;
				}
				break;
			case 9:
				if (value == StringTable2.Lookup(-2076307105))
				{
					return LabelPlacement.TopRight;
				}
				break;
			}
		}
		return LabelPlacement.Outside;
	}

	/// <summary>
	/// Five keys are tested in order; the fourth is the shared None key, so it and unmatched input
	/// both give None.
	/// </summary>
	internal static TrendlineType ParseTrendlineType(string value)
	{
		if (!(value == StringTable2.Lookup(-2076307121)))
		{
			if (!(value == StringTable2.Lookup(-2076322939)))
			{
				if (!(value == StringTable2.Lookup(-2076307075)))
				{
					if (!(value == StringTable2.Lookup(-2076936680)))
					{
						if (!(value == StringTable2.Lookup(-2076322869)))
						{
							return TrendlineType.None;
						}
						return TrendlineType.Power;
					}
					return TrendlineType.None;
				}
				return TrendlineType.Logarithmic;
			}
			return TrendlineType.Linear;
		}
		return TrendlineType.Exponential;
	}

	/// <summary>
	/// Only the second key gives Rows; the first key and anything else give Columns.
	/// </summary>
	internal static GridAxis ParseRowOrColumn(string value)
	{
		if (!(value == StringTable2.Lookup(-2076307101)))
		{
			if (!(value == StringTable2.Lookup(-2076190636)))
			{
				return GridAxis.Columns;
			}
			return GridAxis.Rows;
		}
		return GridAxis.Columns;
	}

	/// <summary>
	/// The second key and unmatched input both give Cuboid; the other keys give Cone, Cylinder and
	/// Pyramid.
	/// </summary>
	internal static ShapeKind ParseShapeType(string value)
	{
		if (!(value == StringTable2.Lookup(-2076323595)))
		{
			if (!(value == StringTable2.Lookup(-2076307043)))
			{
				if (!(value == StringTable2.Lookup(-2076323054)))
				{
					if (!(value == StringTable2.Lookup(-2076323069)))
					{
						return ShapeKind.Cuboid;
					}
					return ShapeKind.Pyramid;
				}
				return ShapeKind.Cylinder;
			}
			return ShapeKind.Cuboid;
		}
		return ShapeKind.Cone;
	}

	/// <summary>
	/// Dispatches by length, then by one character for lengths 4, 6, 7, 8 and 10; null or any input
	/// without a matching case returns None.
	/// </summary>
	internal static FillMode3 ParseMarkerSymbol(string value)
	{
		if (value != null)
		{
			switch (value.Length)
			{
			case 6:
				switch (value[0])
				{
				case 'c':
					if (value == StringTable2.Lookup(-2076799154))
					{
						return FillMode3.Circle;
					}
					break;
				case 's':
					if (value == StringTable2.Lookup(-2076720526))
					{
						return FillMode3.Square;
					}
					break;
				}
				break;
			case 7:
				switch (value[0])
				{
				case 'b':
					if (value == StringTable2.Lookup(-2076307064))
					{
						return FillMode3.BowTie;
					}
					break;
				case 'd':
					if (value == StringTable2.Lookup(-2076796616))
					{
						return FillMode3.Diamond;
					}
					break;
				}
				break;
			case 10:
				// For length 10 the deciding character is value[6], and for length 8 below it is
				// value[1], not the first; an input with any other character at that position
				// skips comparison and gets None.
				switch (value[6])
				{
				case 'd':
					if (value == StringTable2.Lookup(-2076307014))
					{
						return FillMode3.ArrowDown;
					}
					break;
				case 'l':
					if (value == StringTable2.Lookup(-2076307031))
					{
						return FillMode3.ArrowLeft;
					}
					break;
				}
				break;
			case 8:
				switch (value[1])
				{
				case 'r':
					if (value == StringTable2.Lookup(-2076306984))
					{
						return FillMode3.ArrowUp;
					}
					break;
				case 's':
					if (value == StringTable2.Lookup(-2076887679))
					{
						return FillMode3.Asterisk;
					}
					break;
				}
				break;
			case 4:
				switch (value[0])
				{
				case 'p':
					if (value == StringTable2.Lookup(-2076887630))
					{
						return FillMode3.Plus;
					}
					break;
				case 's':
					if (value == StringTable2.Lookup(-2076323795))
					{
						return FillMode3.Star;
					}
					break;
				}
				break;
			case 11:
				if (value == StringTable2.Lookup(-2076306999))
				{
					return FillMode3.ArrowRight;
				}
				break;
			case 9:
				if (value == StringTable2.Lookup(-2076306945))
				{
					return FillMode3.Hourglass;
				}
				break;
			case 1:
				if (value == StringTable2.Lookup(-2076896511))
				{
					return FillMode3.X;
				}
				break;
			case 14:
				if (value == StringTable2.Lookup(-2076306961))
				{
					return FillMode3.HorizontalBar;
				}
				break;
			case 12:
				if (value == StringTable2.Lookup(-2076307438))
				{
					return FillMode3.VerticalBar;
				}
				break;
			}
		}
		return FillMode3.None;
	}

	/// <summary>
	/// The first key gives Automatic, the second NamedSymbol and the fourth Image; the third (the
	/// shared None key) and unmatched input give None.
	/// </summary>
	internal static SymbolSource ParseFillType(string value)
	{
		if (!(value == StringTable2.Lookup(-2076307449)))
		{
			if (!(value == StringTable2.Lookup(-2076307401)))
			{
				if (!(value == StringTable2.Lookup(-2076936680)))
				{
					if (!(value == StringTable2.Lookup(-2076718242)))
					{
						return SymbolSource.None;
					}
					return SymbolSource.Image;
				}
				return SymbolSource.None;
			}
			return SymbolSource.NamedSymbol;
		}
		return SymbolSource.Automatic;
	}

	/// <summary>
	/// The first key gives AtLabels and the second AtAxis; the third key and unmatched input both
	/// give AtLabelsAndAxis.
	/// </summary>
	internal static TickPlacement ParseTickLabelAlignment(string value)
	{
		if (!(value == StringTable2.Lookup(-2076307420)))
		{
			if (!(value == StringTable2.Lookup(-2076307372)))
			{
				if (!(value == StringTable2.Lookup(-2076307386)))
				{
					return TickPlacement.AtLabelsAndAxis;
				}
				return TickPlacement.AtLabelsAndAxis;
			}
			return TickPlacement.AtAxis;
		}
		return TickPlacement.AtLabels;
	}

	/// <summary>
	/// The first key and unmatched input give Ignore; the second key gives LeaveGap and the third
	/// UseZero.
	/// </summary>
	internal static DisplayBlanksMode ParseDisplayBlanksMode(string value)
	{
		if (!(value == StringTable2.Lookup(-2076432597)))
		{
			if (!(value == StringTable2.Lookup(-2076307347)))
			{
				if (!(value == StringTable2.Lookup(-2076307299)))
				{
					return DisplayBlanksMode.Ignore;
				}
				return DisplayBlanksMode.UseZero;
			}
			return DisplayBlanksMode.LeaveGap;
		}
		return DisplayBlanksMode.Ignore;
	}
}
