/*
 * Sorts BuildOptions values, whose member names are chart kinds such as Column, Pie or Surface3D,
 * into groups, and folds a byte span into an XOR checksum. Groups come from explicit switch lists
 * or from inclusive ranges over the enum's declared order. Every method is static and keeps no
 * state, so calls may come in any order. AreTokensCompatible and IsAssignable compare two values:
 * the first asks whether both sit in the same family range, the second uses narrower pairing
 * tables and throws for members in IsOperatorToken's list. IsOperandStart is built from
 * IsSeparatorLike and IsTypeName, and several other predicates reuse the same ranges.
 */
using System;

internal sealed class CheckHelper
{
	/// <summary>
	/// XORs each byte in the half-open span [start, end) into an accumulator that starts at zero.
	/// An empty span (end &lt;= start) returns 0, and the result never exceeds 255 because only
	/// bytes are combined. For example, bytes 0x12 and 0x34 give 0x26. An index outside data throws
	/// IndexOutOfRangeException.
	/// </summary>
	internal static uint ComputeXorChecksum(byte[] data, int start, int end)
	{
		uint checksum = 0u;
		int index = start;
		while (index < end)
		{
			checksum ^= data[index];
			index++;
		}
		return checksum;
	}

	internal static bool IsPairedDelimiter(BuildOptions type)
	{
		return type == BuildOptions.Doughnut || type == BuildOptions.DoughnutExploded;
	}

	/// <summary>
	/// Accepts only the fourteen 100PercentStacked members listed, spread across the area, bar,
	/// column, cone, conical bar, cylinder, cylindrical bar, line and pyramid kinds. Plain Stacked
	/// members and every other value give false.
	/// </summary>
	internal static bool IsLiteralOpener(BuildOptions type)
	{
		switch (type)
		{
		case BuildOptions.Area100PercentStacked:
		case BuildOptions.Area3D100PercentStacked:
		case BuildOptions.Bar100PercentStacked:
		case BuildOptions.Bar3D100PercentStacked:
		case BuildOptions.Column100PercentStacked:
		case BuildOptions.Column3D100PercentStacked:
		case BuildOptions.Cone100PercentStacked:
		case BuildOptions.ConicalBar100PercentStacked:
		case BuildOptions.Cylinder100PercentStacked:
		case BuildOptions.CylindricalBar100PercentStacked:
		case BuildOptions.Line100PercentStacked:
		case BuildOptions.Line100PercentStackedWithDataMarkers:
		case BuildOptions.Pyramid100PercentStacked:
		case BuildOptions.PyramidBar100PercentStacked:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Lists 39 members, mostly the 3D, cone, cylinder, pyramid and surface kinds plus Bubble3D and
	/// the Pie3D pair. IsAssignable throws when either argument is in this list, so editing it
	/// changes which pairs that method rejects outright.
	/// </summary>
	internal static bool IsOperatorToken(BuildOptions type)
	{
		switch (type)
		{
		case BuildOptions.Area3D:
		case BuildOptions.Area3DStacked:
		case BuildOptions.Area3D100PercentStacked:
		case BuildOptions.Bar3DClustered:
		case BuildOptions.Bar3DStacked:
		case BuildOptions.Bar3D100PercentStacked:
		case BuildOptions.Bubble3D:
		case BuildOptions.Column3D:
		case BuildOptions.Column3DClustered:
		case BuildOptions.Column3DStacked:
		case BuildOptions.Column3D100PercentStacked:
		case BuildOptions.Cone:
		case BuildOptions.ConeStacked:
		case BuildOptions.Cone100PercentStacked:
		case BuildOptions.ConicalBar:
		case BuildOptions.ConicalBarStacked:
		case BuildOptions.ConicalBar100PercentStacked:
		case BuildOptions.ConicalColumn3D:
		case BuildOptions.Cylinder:
		case BuildOptions.CylinderStacked:
		case BuildOptions.Cylinder100PercentStacked:
		case BuildOptions.CylindricalBar:
		case BuildOptions.CylindricalBarStacked:
		case BuildOptions.CylindricalBar100PercentStacked:
		case BuildOptions.CylindricalColumn3D:
		case BuildOptions.Line3D:
		case BuildOptions.Pie3D:
		case BuildOptions.Pie3DExploded:
		case BuildOptions.Pyramid:
		case BuildOptions.PyramidStacked:
		case BuildOptions.Pyramid100PercentStacked:
		case BuildOptions.PyramidBar:
		case BuildOptions.PyramidBarStacked:
		case BuildOptions.PyramidBar100PercentStacked:
		case BuildOptions.PyramidColumn3D:
		case BuildOptions.Surface3D:
		case BuildOptions.SurfaceWireframe3D:
		case BuildOptions.SurfaceContour:
		case BuildOptions.SurfaceContourWireframe:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Equal values always pass. Otherwise the first range that contains first decides the result,
	/// which is whether second lies in that same inclusive range. A first value that is in none of
	/// the ranges returns false. The ranges depend on the declaration order of BuildOptions, so
	/// reordering or inserting enum members silently changes the results.
	/// </summary>
	internal static bool AreTokensCompatible(BuildOptions first, BuildOptions second)
	{
		if (first == second)
		{
			return true;
		}
		// The checks run in this order, so if two ranges ever overlapped, the one tested earlier
		// would decide.
		if (first >= BuildOptions.Column && first <= BuildOptions.Column3D100PercentStacked)
		{
			return second >= BuildOptions.Column && second <= BuildOptions.Column3D100PercentStacked;
		}
		if (first >= BuildOptions.Line && first <= BuildOptions.Line3D)
		{
			return second >= BuildOptions.Line && second <= BuildOptions.Line3D;
		}
		if (first >= BuildOptions.Area && first <= BuildOptions.Area3D100PercentStacked)
		{
			return second >= BuildOptions.Area && second <= BuildOptions.Area3D100PercentStacked;
		}
		if (first >= BuildOptions.Scatter && first <= BuildOptions.ScatterConnectedByLinesWithoutDataMarker)
		{
			return second >= BuildOptions.Scatter && second <= BuildOptions.ScatterConnectedByLinesWithoutDataMarker;
		}
		if (first >= BuildOptions.Bar && first <= BuildOptions.Bar3D100PercentStacked)
		{
			return second >= BuildOptions.Bar && second <= BuildOptions.Bar3D100PercentStacked;
		}
		if (first >= BuildOptions.Pie && first <= BuildOptions.PieBar)
		{
			return second >= BuildOptions.Pie && second <= BuildOptions.PieBar;
		}
		if (first >= BuildOptions.Doughnut && first <= BuildOptions.DoughnutExploded)
		{
			return second >= BuildOptions.Doughnut && second <= BuildOptions.DoughnutExploded;
		}
		if (first >= BuildOptions.Radar && first <= BuildOptions.RadarFilled)
		{
			return second >= BuildOptions.Radar && second <= BuildOptions.RadarFilled;
		}
		if (first >= BuildOptions.Surface3D && first <= BuildOptions.SurfaceContourWireframe)
		{
			return second >= BuildOptions.Surface3D && second <= BuildOptions.SurfaceContourWireframe;
		}
		if (first >= BuildOptions.Bubble && first <= BuildOptions.Bubble3D)
		{
			return second >= BuildOptions.Bubble && second <= BuildOptions.Bubble3D;
		}
		if (first >= BuildOptions.StockHighLowClose && first <= BuildOptions.StockVolumeOpenHighLowClose)
		{
			return second >= BuildOptions.StockHighLowClose && second <= BuildOptions.StockVolumeOpenHighLowClose;
		}
		if (first >= BuildOptions.Cone && first <= BuildOptions.ConicalColumn3D)
		{
			return second >= BuildOptions.Cone && second <= BuildOptions.ConicalColumn3D;
		}
		if (first >= BuildOptions.Cylinder && first <= BuildOptions.CylindricalColumn3D)
		{
			return second >= BuildOptions.Cylinder && second <= BuildOptions.CylindricalColumn3D;
		}
		if (first >= BuildOptions.Pyramid && first <= BuildOptions.PyramidColumn3D)
		{
			return second >= BuildOptions.Pyramid && second <= BuildOptions.PyramidColumn3D;
		}
		return false;
	}

	/// <summary>
	/// Stricter than AreTokensCompatible. Equality is tested before the list check, so a member
	/// from IsOperatorToken paired with itself still returns true. Any other pair that involves
	/// such a member throws. After that, first's group decides: the flat area, column, line and
	/// scatter kinds accept any member of IsFlatCombinable, so Line with Column is true. The bar,
	/// pie, radar and doughnut kinds accept only their own small group, and every other value gives
	/// false.
	/// </summary>
	internal static bool IsAssignable(BuildOptions first, BuildOptions second)
	{
		if (first == second)
		{
			return true;
		}
		if (IsOperatorToken(first) || IsOperatorToken(second))
		{
			// The exception message text comes from StringPool rather than from a literal.
			throw new ArgumentException(StringPool.Lookup(-187723239));
		}
		switch (first)
		{
		case BuildOptions.Area:
		case BuildOptions.AreaStacked:
		case BuildOptions.Area100PercentStacked:
		case BuildOptions.Column:
		case BuildOptions.ColumnStacked:
		case BuildOptions.Column100PercentStacked:
		case BuildOptions.Line:
		case BuildOptions.LineStacked:
		case BuildOptions.Line100PercentStacked:
		case BuildOptions.LineWithDataMarkers:
		case BuildOptions.LineStackedWithDataMarkers:
		case BuildOptions.Line100PercentStackedWithDataMarkers:
		case BuildOptions.Scatter:
		case BuildOptions.ScatterConnectedByCurvesWithDataMarker:
		case BuildOptions.ScatterConnectedByCurvesWithoutDataMarker:
		case BuildOptions.ScatterConnectedByLinesWithDataMarker:
		case BuildOptions.ScatterConnectedByLinesWithoutDataMarker:
			// Mixing flat kinds is allowed across families, which AreTokensCompatible would
			// refuse, for example Area with Scatter.
			return IsFlatCombinable(second);
		case BuildOptions.Bar:
		case BuildOptions.BarStacked:
		case BuildOptions.Bar100PercentStacked:
			return second >= BuildOptions.Bar && second <= BuildOptions.Bar100PercentStacked;
		case BuildOptions.Pie:
		case BuildOptions.PiePie:
		case BuildOptions.PieBar:
			return second == BuildOptions.Pie || second == BuildOptions.PiePie || second == BuildOptions.PieBar;
		case BuildOptions.Radar:
		case BuildOptions.RadarWithDataMarkers:
			return second >= BuildOptions.Radar && second <= BuildOptions.RadarWithDataMarkers;
		// As first, RadarFilled matches only itself, which equality has already caught, so any
		// different second gives false here, even Radar.
		case BuildOptions.RadarFilled:
			return second == BuildOptions.RadarFilled;
		case BuildOptions.Doughnut:
		case BuildOptions.DoughnutExploded:
			return second >= BuildOptions.Doughnut && second <= BuildOptions.DoughnutExploded;
		default:
			return false;
		}
	}

	/// <summary>
	/// Accepts the same seventeen flat members as the first case group in IsAssignable; it is used
	/// only to test the second value there.
	/// </summary>
	private static bool IsFlatCombinable(BuildOptions type)
	{
		switch (type)
		{
		case BuildOptions.Area:
		case BuildOptions.AreaStacked:
		case BuildOptions.Area100PercentStacked:
		case BuildOptions.Column:
		case BuildOptions.ColumnStacked:
		case BuildOptions.Column100PercentStacked:
		case BuildOptions.Line:
		case BuildOptions.LineStacked:
		case BuildOptions.Line100PercentStacked:
		case BuildOptions.LineWithDataMarkers:
		case BuildOptions.LineStackedWithDataMarkers:
		case BuildOptions.Line100PercentStackedWithDataMarkers:
		case BuildOptions.Scatter:
		case BuildOptions.ScatterConnectedByCurvesWithDataMarker:
		case BuildOptions.ScatterConnectedByCurvesWithoutDataMarker:
		case BuildOptions.ScatterConnectedByLinesWithDataMarker:
		case BuildOptions.ScatterConnectedByLinesWithoutDataMarker:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// True for the Pie..PieBar range and for Sunburst.
	/// </summary>
	internal static bool IsSeparatorLike(BuildOptions type)
	{
		if (type >= BuildOptions.Pie && type <= BuildOptions.PieBar)
		{
			return true;
		}
		return type == BuildOptions.Sunburst;
	}

	/// <summary>
	/// Returns false for the Doughnut and Pie ranges and true for every other value, including
	/// values that fall in no named range.
	/// </summary>
	internal static bool IsPlainToken(BuildOptions type)
	{
		if (type >= BuildOptions.Doughnut && type <= BuildOptions.DoughnutExploded)
		{
			return false;
		}
		if (type >= BuildOptions.Pie && type <= BuildOptions.PieBar)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns false whenever IsSeparatorLike or IsTypeName accepts the value and true otherwise,
	/// so Pie, Sunburst and Waterfall all give false.
	/// </summary>
	internal static bool IsOperandStart(BuildOptions type)
	{
		if (IsSeparatorLike(type))
		{
			return false;
		}
		if (IsTypeName(type))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Uses the same Surface3D..SurfaceContourWireframe range that AreTokensCompatible treats as
	/// one family.
	/// </summary>
	internal static bool IsPrefixOperator(BuildOptions type)
	{
		return type >= BuildOptions.Surface3D && type <= BuildOptions.SurfaceContourWireframe;
	}

	/// <summary>
	/// Ten members, each with a 3D or surface name; every one of them also appears in
	/// IsOperatorToken's list.
	/// </summary>
	internal static bool IsStatementKeyword(BuildOptions type)
	{
		switch (type)
		{
		case BuildOptions.Area3D:
		case BuildOptions.Column3D:
		case BuildOptions.ConicalColumn3D:
		case BuildOptions.CylindricalColumn3D:
		case BuildOptions.Line3D:
		case BuildOptions.PyramidColumn3D:
		case BuildOptions.Surface3D:
		case BuildOptions.SurfaceWireframe3D:
		case BuildOptions.SurfaceContour:
		case BuildOptions.SurfaceContourWireframe:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Accepts the bar and column family ranges, the BoxWhisker..ParetoLine range and Waterfall.
	/// IsOperandStart negates this result.
	/// </summary>
	internal static bool IsTypeName(BuildOptions type)
	{
		if (type >= BuildOptions.Bar && type <= BuildOptions.Bar3D100PercentStacked)
		{
			return true;
		}
		if (type >= BuildOptions.Column && type <= BuildOptions.Column3D100PercentStacked)
		{
			return true;
		}
		if (type >= BuildOptions.BoxWhisker && type <= BuildOptions.ParetoLine)
		{
			return true;
		}
		return type == BuildOptions.Waterfall;
	}

	/// <summary>
	/// Only the bar family range, so every value it accepts is also accepted by IsTypeName.
	/// </summary>
	internal static bool IsNotNumericSign(BuildOptions type)
	{
		return type >= BuildOptions.Bar && type <= BuildOptions.Bar3D100PercentStacked;
	}

	/// <summary>
	/// The fourteen plain Stacked members. The 100PercentStacked variants are left out here because
	/// IsLiteralOpener covers them.
	/// </summary>
	internal static bool IsTypeModifier(BuildOptions type)
	{
		switch (type)
		{
		case BuildOptions.AreaStacked:
		case BuildOptions.Area3DStacked:
		case BuildOptions.BarStacked:
		case BuildOptions.Bar3DStacked:
		case BuildOptions.ColumnStacked:
		case BuildOptions.Column3DStacked:
		case BuildOptions.ConeStacked:
		case BuildOptions.ConicalBarStacked:
		case BuildOptions.CylinderStacked:
		case BuildOptions.CylindricalBarStacked:
		case BuildOptions.LineStacked:
		case BuildOptions.LineStackedWithDataMarkers:
		case BuildOptions.PyramidStacked:
		case BuildOptions.PyramidBarStacked:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Three inclusive ranges whose endpoints are 3D or pyramid members. Which members fall between
	/// those endpoints is set by the enum's declaration order.
	/// </summary>
	internal static bool IsBinaryOperator(BuildOptions type)
	{
		if (type >= BuildOptions.Bar3DClustered && type <= BuildOptions.Bar3D100PercentStacked)
		{
			return true;
		}
		if (type >= BuildOptions.Column3D && type <= BuildOptions.CylindricalColumn3D)
		{
			return true;
		}
		if (type >= BuildOptions.Pyramid && type <= BuildOptions.PyramidColumn3D)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The scatter family range, the same bounds that AreTokensCompatible uses.
	/// </summary>
	internal static bool IsFlagToken(BuildOptions type)
	{
		return type >= BuildOptions.Scatter && type <= BuildOptions.ScatterConnectedByLinesWithoutDataMarker;
	}

	/// <summary>
	/// The union of the Bubble range tested by IsLineBreak and the Scatter range tested by
	/// IsFlagToken.
	/// </summary>
	internal static bool IsJoinToken(BuildOptions type)
	{
		if (type >= BuildOptions.Bubble && type <= BuildOptions.Bubble3D)
		{
			return true;
		}
		return type >= BuildOptions.Scatter && type <= BuildOptions.ScatterConnectedByLinesWithoutDataMarker;
	}

	/// <summary>
	/// The line family range, from Line through Line3D inclusive.
	/// </summary>
	internal static bool IsAccessModifier(BuildOptions type)
	{
		return type >= BuildOptions.Line && type <= BuildOptions.Line3D;
	}

	/// <summary>
	/// The radar family range, which includes RadarFilled, even though IsAssignable pairs
	/// RadarFilled only with itself.
	/// </summary>
	internal static bool IsComparisonToken(BuildOptions type)
	{
		return type >= BuildOptions.Radar && type <= BuildOptions.RadarFilled;
	}

	/// <summary>
	/// The area family range, from Area through Area3D100PercentStacked inclusive.
	/// </summary>
	internal static bool IsLowValueToken(BuildOptions type)
	{
		return type >= BuildOptions.Area && type <= BuildOptions.Area3D100PercentStacked;
	}

	/// <summary>
	/// Matches BoxWhisker alone, which is also the lower bound of one range in IsTypeName.
	/// </summary>
	internal static bool IsToken73(BuildOptions type)
	{
		return type == BuildOptions.BoxWhisker;
	}

	internal static bool IsLineBreak(BuildOptions type)
	{
		return type >= BuildOptions.Bubble && type <= BuildOptions.Bubble3D;
	}

	/// <summary>
	/// The stock family range, from StockHighLowClose through StockVolumeOpenHighLowClose
	/// inclusive.
	/// </summary>
	internal static bool IsUnaryToken(BuildOptions type)
	{
		return type >= BuildOptions.StockHighLowClose && type <= BuildOptions.StockVolumeOpenHighLowClose;
	}

	/// <summary>
	/// The union of the line range tested by IsAccessModifier and the scatter range tested by
	/// IsFlagToken.
	/// </summary>
	internal static bool IsSeparatorOrFlag(BuildOptions type)
	{
		if (type >= BuildOptions.Line && type <= BuildOptions.Line3D)
		{
			return true;
		}
		return type >= BuildOptions.Scatter && type <= BuildOptions.ScatterConnectedByLinesWithoutDataMarker;
	}

	/// <summary>
	/// The inclusive Funnel..Map range. None of the other predicates here test it.
	/// </summary>
	internal static bool IsTrailingToken(BuildOptions type)
	{
		return type >= BuildOptions.Funnel && type <= BuildOptions.Map;
	}
}
