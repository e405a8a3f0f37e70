/// <summary>
/// Maps string codes onto chart-related enum members. Each method compares its argument against
/// values from StringTable.cgza in a fixed order and returns the first match, or a fixed default
/// when nothing matches. The comparison is string ==, which is ordinal and case-sensitive, so a
/// null argument matches nothing and gets the default. Several parsers reuse the same cgza key for
/// members with the same name: 1247103498 serves every None that has a spelling, and 1247606603
/// serves both Percentage members. ParseNumericOrExtreme is the only method whose result can come
/// from another parser instead of a fixed member.
/// </summary>
internal static class EnumParsers
{
	/// <summary>
	/// Unknown or null input falls through to NearAxis, which is also the result of the first
	/// match, so callers cannot tell a missing value from that spelling.
	/// </summary>
	internal static LabelPosition ParseAxisLocation(string value)
	{
		if (value == StringTable.cgza(1247753932))
		{
			return LabelPosition.NearAxis;
		}
		if (value == StringTable.cgza(1247753916))
		{
			return LabelPosition.NearAxisOtherSide;
		}
		if (value == StringTable.cgza(1247753881))
		{
			return LabelPosition.OutsideEnd;
		}
		if (value == StringTable.cgza(1247753871))
		{
			return LabelPosition.OutsideStart;
		}
		return LabelPosition.NearAxis;
	}

	/// <summary>
	/// Two fixed strings stand for the ends of the double range and map to double.MaxValue and
	/// double.MinValue. Any other text, null included, goes to DateFormatter2.dwoh, and its result
	/// or exception passes through unchanged because nothing here catches it.
	/// </summary>
	internal static double ParseNumericOrExtreme(string value)
	{
		return (value == StringTable.cgza(1247105901)) ? double.MaxValue : ((value == StringTable.cgza(1246911068)) ? double.MinValue : DateFormatter2.dwoh(value));
	}

	/// <summary>
	/// Unrecognised text yields None, the same result as the explicit None spelling.
	/// </summary>
	internal static DataLabelContent ParseDataLabelContent(string value)
	{
		if (value == StringTable.cgza(1247103498))
		{
			return DataLabelContent.None;
		}
		if (value == StringTable.cgza(1247606603))
		{
			return DataLabelContent.Percentage;
		}
		if (value == StringTable.cgza(1247080929))
		{
			return DataLabelContent.Value;
		}
		if (value == StringTable.cgza(1247753843))
		{
			return DataLabelContent.ValueAndPercentage;
		}
		return DataLabelContent.None;
	}

	/// <summary>
	/// Unmatched input, including null, returns None just like the explicit None spelling, so an
	/// unknown error-bar kind reads the same as no error bars.
	/// </summary>
	internal static ErrorBarType ParseErrorBarType(string value)
	{
		if (value == StringTable.cgza(1247753000))
		{
			return ErrorBarType.CellRange;
		}
		if (value == StringTable.cgza(1247753816))
		{
			return ErrorBarType.Constant;
		}
		if (value == StringTable.cgza(1247753786))
		{
			return ErrorBarType.ErrorMargin;
		}
		if (value == StringTable.cgza(1247103498))
		{
			return ErrorBarType.None;
		}
		if (value == StringTable.cgza(1247606603))
		{
			return ErrorBarType.Percentage;
		}
		if (value == StringTable.cgza(1247753775))
		{
			return ErrorBarType.StandardDeviation;
		}
		if (value == StringTable.cgza(1247753750))
		{
			return ErrorBarType.StandardError;
		}
		if (value == StringTable.cgza(1247753801))
		{
			return ErrorBarType.Variance;
		}
		return ErrorBarType.None;
	}

	/// <summary>
	/// No spelling maps to None; it is only the fallback for text that matches neither spline key.
	/// </summary>
	internal static SplineType ParseSplineType(string value)
	{
		if (value == StringTable.cgza(1247753721))
		{
			return SplineType.BSpline;
		}
		if (value == StringTable.cgza(1247753706))
		{
			return SplineType.CubicSpline;
		}
		return SplineType.None;
	}

	/// <summary>
	/// SideBySide is both the first match and the default for unknown text.
	/// </summary>
	internal static BarLayout ParseBarLayout(string value)
	{
		if (value == StringTable.cgza(1247753695))
		{
			return BarLayout.SideBySide;
		}
		if (value == StringTable.cgza(1247753676))
		{
			return BarLayout.StaggerEven;
		}
		if (value == StringTable.cgza(1247753649))
		{
			return BarLayout.StaggerOdd;
		}
		return BarLayout.SideBySide;
	}

	/// <summary>
	/// The default is Outside rather than the first-checked AvoidOverlap, so unknown text gives the
	/// same member as the Outside key.
	/// </summary>
	internal static LabelPosition2 ParseLabelPosition(string value)
	{
		if (value == StringTable.cgza(1247753639))
		{
			return LabelPosition2.AvoidOverlap;
		}
		if (value == StringTable.cgza(1247259707))
		{
			return LabelPosition2.Bottom;
		}
		if (value == StringTable.cgza(1247753611))
		{
			return LabelPosition2.BottomLeft;
		}
		if (value == StringTable.cgza(1247753583))
		{
			return LabelPosition2.BottomRight;
		}
		if (value == StringTable.cgza(1247037715))
		{
			return LabelPosition2.Center;
		}
		if (value == StringTable.cgza(1247259746))
		{
			return LabelPosition2.Inside;
		}
		if (value == StringTable.cgza(1247104941))
		{
			return LabelPosition2.Left;
		}
		if (value == StringTable.cgza(1247753593))
		{
			return LabelPosition2.NearOrigin;
		}
		if (value == StringTable.cgza(1247259741))
		{
			return LabelPosition2.Outside;
		}
		if (value == StringTable.cgza(1247259727))
		{
			return LabelPosition2.Right;
		}
		if (value == StringTable.cgza(1247104922))
		{
			return LabelPosition2.Top;
		}
		if (value == StringTable.cgza(1247753564))
		{
			return LabelPosition2.TopLeft;
		}
		if (value == StringTable.cgza(1247753549))
		{
			return LabelPosition2.TopRight;
		}
		return LabelPosition2.Outside;
	}

	/// <summary>
	/// Returns Border4 members for the trendline kinds; unknown text gives None, the same as the
	/// None key.
	/// </summary>
	internal static Border4 ParseTrendlineType(string value)
	{
		if (value == StringTable.cgza(1247753533))
		{
			return Border4.Exponential;
		}
		if (value == StringTable.cgza(1247606033))
		{
			return Border4.Linear;
		}
		if (value == StringTable.cgza(1247753507))
		{
			return Border4.Logarithmic;
		}
		if (value == StringTable.cgza(1247103498))
		{
			return Border4.None;
		}
		if (value == StringTable.cgza(1247605991))
		{
			return Border4.Power;
		}
		return Border4.None;
	}

	/// <summary>
	/// There are only two spellings; anything else, null included, gives Columns.
	/// </summary>
	internal static GridDirection ParsePlotOrientation(string value)
	{
		if (value == StringTable.cgza(1247753489))
		{
			return GridDirection.Columns;
		}
		if (value == StringTable.cgza(1247738972))
		{
			return GridDirection.Rows;
		}
		return GridDirection.Columns;
	}

	/// <summary>
	/// Cuboid is the default even though it is checked second.
	/// </summary>
	internal static Shape3DType ParseShape3DType(string value)
	{
		if (value == StringTable.cgza(1247606209))
		{
			return Shape3DType.Cone;
		}
		if (value == StringTable.cgza(1247753475))
		{
			return Shape3DType.Cuboid;
		}
		if (value == StringTable.cgza(1247606190))
		{
			return Shape3DType.Cylinder;
		}
		if (value == StringTable.cgza(1247606175))
		{
			return Shape3DType.Pyramid;
		}
		return Shape3DType.Cuboid;
	}

	/// <summary>
	/// Fifteen spellings each map to one symbol. None has no spelling and is returned only when no
	/// spelling matches.
	/// </summary>
	internal static MarkerSymbol ParseMarkerSymbol(string value)
	{
		if (value == StringTable.cgza(1247208862))
		{
			return MarkerSymbol.Square;
		}
		if (value == StringTable.cgza(1247262872))
		{
			return MarkerSymbol.Diamond;
		}
		if (value == StringTable.cgza(1247753448))
		{
			return MarkerSymbol.ArrowDown;
		}
		if (value == StringTable.cgza(1247753422))
		{
			return MarkerSymbol.ArrowUp;
		}
		if (value == StringTable.cgza(1247753407))
		{
			return MarkerSymbol.ArrowRight;
		}
		if (value == StringTable.cgza(1247753439))
		{
			return MarkerSymbol.ArrowLeft;
		}
		if (value == StringTable.cgza(1247753470))
		{
			return MarkerSymbol.BowTie;
		}
		if (value == StringTable.cgza(1247753389))
		{
			return MarkerSymbol.Hourglass;
		}
		if (value == StringTable.cgza(1247257198))
		{
			return MarkerSymbol.Circle;
		}
		if (value == StringTable.cgza(1247606393))
		{
			return MarkerSymbol.Star;
		}
		if (value == StringTable.cgza(1247031777))
		{
			return MarkerSymbol.X;
		}
		if (value == StringTable.cgza(1247024821))
		{
			return MarkerSymbol.Plus;
		}
		if (value == StringTable.cgza(1247024836))
		{
			return MarkerSymbol.Asterisk;
		}
		if (value == StringTable.cgza(1247753373))
		{
			return MarkerSymbol.HorizontalBar;
		}
		if (value == StringTable.cgza(1247753344))
		{
			return MarkerSymbol.VerticalBar;
		}
		return MarkerSymbol.None;
	}

	/// <summary>
	/// Image is checked after None, and unknown text gives None.
	/// </summary>
	internal static BulletType ParseBulletType(string value)
	{
		if (value == StringTable.cgza(1247753333))
		{
			return BulletType.Automatic;
		}
		if (value == StringTable.cgza(1247753317))
		{
			return BulletType.NamedSymbol;
		}
		if (value == StringTable.cgza(1247103498))
		{
			return BulletType.None;
		}
		if (value == StringTable.cgza(1247211506))
		{
			return BulletType.Image;
		}
		return BulletType.None;
	}

	/// <summary>
	/// The third check and the fallback both give AtLabelsAndAxis, so only the first two spellings
	/// change the result.
	/// </summary>
	internal static LabelPlacement ParseTickLabelPosition(string value)
	{
		if (value == StringTable.cgza(1247753290))
		{
			return LabelPlacement.AtLabels;
		}
		if (value == StringTable.cgza(1247753274))
		{
			return LabelPlacement.AtAxis;
		}
		if (value == StringTable.cgza(1247753268))
		{
			return LabelPlacement.AtLabelsAndAxis;
		}
		return LabelPlacement.AtLabelsAndAxis;
	}

	/// <summary>
	/// Ignore is both the first match and the default for unknown or null text.
	/// </summary>
	internal static DisplayBlanksAs ParseDisplayBlanksAs(string value)
	{
		if (value == StringTable.cgza(1247739877))
		{
			return DisplayBlanksAs.Ignore;
		}
		if (value == StringTable.cgza(1247753235))
		{
			return DisplayBlanksAs.LeaveGap;
		}
		if (value == StringTable.cgza(1247753219))
		{
			return DisplayBlanksAs.UseZero;
		}
		return DisplayBlanksAs.Ignore;
	}
}
