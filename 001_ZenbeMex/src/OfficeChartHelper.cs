/*
 * Converts between spreadsheet serial date numbers and DateTime, and answers chart questions:
 * which ChartType a series type maps to, which data label positions a series type accepts and
 * which is its default, and how to flip an axis crossing. FromOleDate shifts serials below 61 onto
 * the DateTime.FromOADate scale, clamps to the DateTime range, then hands off to
 * ConvertSerialDate. IsValidOleDate relies on that clamping to detect out-of-range serials.
 * IsLabelPositionValid and GetDefaultLabelPosition cover the same series types in the same groups,
 * so each default they return is a position the validator accepts. The class keeps no mutable
 * state.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Date time helper functions.
/// </summary>
internal static class OfficeChartHelper
{
    /// <summary>
    /// First day in Excel workbook.
    /// </summary>
    internal static readonly System.DateTime OleEpoch = new System.DateTime(1900, 1, 1);

    /// <summary>
    /// Converts date time from serial number format to <see cref="DateTime"/>.
    /// </summary>
    /// <param name="serialDate">Serial number date.</param>
    /// <returns>Converted date.</returns>
    internal static System.DateTime FromOleDate(double serialDate)
    {
        /*  "In Excel 2007, Microsoft corrected a flaw in the date conversion functions.
         *  However the leap year bug is still there (the year 1900 is incorrectly designated
         *  as a leap year) and it has negative consequences in Excel because dates are still
         *  calculated using serial numbers.
         * 
         *  Because of this bug January 1, 1900 still has the serial number 1, but December the 31st
         *  now has the serial number 59 and not 60, like it should be." */

        double normalized = serialDate;
        // Serials below 61 are moved up by one, and those below 1 by two, before FromOADate reads
        // them. For example, 1 becomes 2 (January 1, 1900 on the OADate scale), 30 becomes 31, 0.5
        // becomes 2.5 and 61 stays 61 (March 1, 1900 on both scales). Note that 60 also becomes
        // 61, the same day as 61.
        if (serialDate < 61d)
            normalized += serialDate < 1d ? 2 : 1;

        // The result is clamped: MinValue when MathUtil.adyf holds against the OADate of
        // DateTime.MinValue, and MaxValue when MathUtil.adyg holds against that of MaxValue. Only
        // values past both tests reach ConvertSerialDate. IsValidOleDate depends on these exact
        // sentinel results.
        return MathUtil.adyf(normalized, System.DateTime.MinValue.ToOADate()) ? System.DateTime.MinValue :
            MathUtil.adyg(normalized, System.DateTime.MaxValue.ToOADate()) ? System.DateTime.MaxValue :
            ConvertSerialDate(normalized);
    }

    /// <summary>
    /// Reverses the offset that FromOleDate applies below serial 61. For example, January 1, 1900
    /// has OADate 2, which becomes serial 1. December 31, 1899 has OADate 1, which is below 2 and
    /// drops by two to -1; FromOleDate(-1) adds 2 and returns it to 1.
    /// </summary>
    internal static double ToOleDate(System.DateTime dateTime)
    {
        // The value comes from DateTime.ToOADate, so a time of day stays as the fractional part.
        // For example, noon on January 1, 1900 gives 2.5, which this method returns as 1.5.
        double serialDate = dateTime.ToOADate();
        // The threshold here is 2, not the 1 used in FromOleDate, because this comparison runs on
        // the OADate scale rather than on the serial scale.
        if (serialDate < 61d)
            serialDate -= serialDate < 2d ? 2 : 1;

        // OADates of 61 and above come back unchanged, since both numbering systems agree from
        // March 1, 1900 onward.
        return serialDate;
    }

    /// <summary>
    /// Returns true if serial value is representable as DateTime.
    /// </summary>
    /// <param name="serialDate">Serial number date.</param>
    internal static bool IsValidOleDate(double serialDate)
    {
        // An out-of-range serial comes back from FromOleDate as exactly MinValue or MaxValue.
        System.DateTime converted = FromOleDate(serialDate);
        // The strict comparisons reject both clamped sentinels. A serial that converts to exactly
        // DateTime.MinValue or MaxValue is therefore also reported as not representable.
        return converted > System.DateTime.MinValue && converted < System.DateTime.MaxValue;
    }

    /// <summary>
    /// Determines if datetime is 1900 based.
    /// </summary>
    /// <param name="doc">Input document.</param>
    /// <returns><b>true</b> if datatime should be 1900 based; otherwise returns <b>false</b>.</returns>
    internal static bool IsLegacyDocument(global::ZenbeMex.DocumentBase doc)
    {
        // Any DocumentBase that is not a ZenbeMex.Document is treated as 1900 based without
        // inspecting it.
        if (!(doc is ZenbeMex.Document))
            return true;

        // Only the upper 16 bits of the Version property are compared. For example, 0x000C0000
        // shifts to 12 and yields true, while 0x000E0000 shifts to 14 and yields false.
        return (((global::ZenbeMex.Document)doc).BuiltInDocumentProperties.Version >> 16) <= 12;
    }

    internal static void SetAxisCrossing(global::ZenbeMex.Drawing.Charts.ChartAxis axis, Mode value)
    {
        // Mode values other than Top and Bottom fall through the switch and leave the axis
        // untouched.
        switch (value)
        {
            // Requesting Top stores Mode.Bottom through fdmw, so the value passed in and the value
            // stored are opposites.
            case Mode.Top:

                // When fdpb already reports Bottom, the method returns early, so Crosses and the
                // toggle are not written again.
                if (axis.fdpb() == Mode.Bottom)
                    return;

                // The stored mode is written before Crosses is set to Maximum and before fdmw
                // receives ToggleState.On.
                axis.fdmw(Mode.Bottom);
                axis.Crosses = AxisCrosses.Maximum;
                // Only the Top branch writes ToggleState.On; the Bottom branch does not reset it.
                axis.fdmw(ToggleState.On);
                break;

            // Requesting Bottom stores Mode.Top and sets Crosses to Automatic, mirroring the Top
            // branch.
            case Mode.Bottom:

                // When fdpb already reports Top, the axis is left as it is.
                if (axis.fdpb() == Mode.Top)
                    return;

                axis.fdmw(Mode.Top);
                axis.Crosses = AxisCrosses.Automatic;
                break;
        }
    }

    /// <summary>
    /// Works like SetAxisCrossing but on the horizontal pair: Right stores Left with Maximum
    /// crossing, and Left stores Right with Automatic crossing. No toggle is written in either
    /// branch. Any other Mode leaves the axis unchanged.
    /// </summary>
    internal static void SetSecondaryAxisCrossing(global::ZenbeMex.Drawing.Charts.ChartAxis axis, Mode value)
    {
        switch (value)
        {
            case Mode.Right:
                // Returns early when the opposite mode is already stored, so repeated calls make
                // no further writes.
                if (axis.fdpb() == Mode.Left)
                    return;

                axis.fdmw(Mode.Left);

                axis.Crosses = AxisCrosses.Maximum;
                break;

            case Mode.Left:

                if (axis.fdpb() == Mode.Right)
                    return;

                axis.fdmw(Mode.Right);

                axis.Crosses = AxisCrosses.Automatic;
                break;
        }
    }

    /// <summary>
    /// Convert <see cref="ChartSeriesType"/> to <see cref="ChartType"/>.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.ChartType ToChartType(ChartSeriesType order)
    {
        // Each series type maps to the ChartType member with the same name, except that Pareto and
        // ParetoLine both map to ChartType.Pareto. Any type not listed, RegionMap among them,
        // falls to the default branch.
        switch (order)
        {
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Area:
                return global::ZenbeMex.Drawing.Charts.ChartType.Area;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.AreaStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.AreaStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.AreaPercentStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.AreaPercentStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Area3D:
                return global::ZenbeMex.Drawing.Charts.ChartType.Area3D;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Area3DStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.Area3DStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Area3DPercentStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.Area3DPercentStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bar:
                return global::ZenbeMex.Drawing.Charts.ChartType.Bar;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.BarStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.BarStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.BarPercentStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.BarPercentStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bar3D:
                return global::ZenbeMex.Drawing.Charts.ChartType.Bar3D;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bar3DStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.Bar3DStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bar3DPercentStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.Bar3DPercentStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bubble:
                return global::ZenbeMex.Drawing.Charts.ChartType.Bubble;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bubble3D:
                return global::ZenbeMex.Drawing.Charts.ChartType.Bubble3D;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column:
                return global::ZenbeMex.Drawing.Charts.ChartType.Column;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.ColumnStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.ColumnStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.ColumnPercentStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.ColumnPercentStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column3D:
                return global::ZenbeMex.Drawing.Charts.ChartType.Column3D;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column3DStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.Column3DStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column3DPercentStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.Column3DPercentStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column3DClustered:
                return global::ZenbeMex.Drawing.Charts.ChartType.Column3DClustered;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Doughnut:
                return global::ZenbeMex.Drawing.Charts.ChartType.Doughnut;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Line:
                return global::ZenbeMex.Drawing.Charts.ChartType.Line;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.LineStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.LineStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.LinePercentStacked:
                return global::ZenbeMex.Drawing.Charts.ChartType.LinePercentStacked;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Line3D:
                return global::ZenbeMex.Drawing.Charts.ChartType.Line3D;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Pie:
                return global::ZenbeMex.Drawing.Charts.ChartType.Pie;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Pie3D:
                return global::ZenbeMex.Drawing.Charts.ChartType.Pie3D;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.PieOfBar:
                return global::ZenbeMex.Drawing.Charts.ChartType.PieOfBar;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.PieOfPie:
                return global::ZenbeMex.Drawing.Charts.ChartType.PieOfPie;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Radar:
                return global::ZenbeMex.Drawing.Charts.ChartType.Radar;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Scatter:
                return global::ZenbeMex.Drawing.Charts.ChartType.Scatter;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Stock:
                return global::ZenbeMex.Drawing.Charts.ChartType.Stock;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Surface:
                return global::ZenbeMex.Drawing.Charts.ChartType.Surface;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Surface3D:
                return global::ZenbeMex.Drawing.Charts.ChartType.Surface3D;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Treemap:
                return global::ZenbeMex.Drawing.Charts.ChartType.Treemap;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Sunburst:
                return global::ZenbeMex.Drawing.Charts.ChartType.Sunburst;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Histogram:
                return global::ZenbeMex.Drawing.Charts.ChartType.Histogram;

            // Both Pareto series kinds collapse into one chart type, so the mapping cannot be
            // reversed for ParetoLine.
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Pareto:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.ParetoLine:
                return global::ZenbeMex.Drawing.Charts.ChartType.Pareto;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.BoxAndWhisker:
                return global::ZenbeMex.Drawing.Charts.ChartType.BoxAndWhisker;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Waterfall:
                return global::ZenbeMex.Drawing.Charts.ChartType.Waterfall;

            case ZenbeMex.Drawing.Charts.ChartSeriesType.Funnel:
                return global::ZenbeMex.Drawing.Charts.ChartType.Funnel;

            default:
                // The -1 value is not a named member in this method; callers receive it instead of
                // an exception for series types that are not listed.
                return (global::ZenbeMex.Drawing.Charts.ChartType)(-1);
        }
    }

    /// <summary>
    /// Gets a value indicating whether data label position is applicable to specified chart type.
    /// </summary>
    internal static bool IsLabelPositionValid(ChartSeriesType chartType, ChartDataLabelPosition labelPosition)
    {
        // Series types are grouped, and each group allows a fixed set of positions. A type outside
        // every group throws rather than returning false.
        switch (chartType)
        {
            // Every position, including -1 and 0, is rejected for these types.
            // GetDefaultLabelPosition returns -1 for the same set.
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Area3D:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Area3DStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Area3DPercentStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bar3D:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bar3DStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bar3DPercentStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column3D:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column3DStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column3DPercentStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column3DClustered:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Line3D:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Radar:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Surface:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Surface3D:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Doughnut:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Treemap:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Sunburst:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.ParetoLine:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Funnel:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.RegionMap:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Area:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.AreaStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.AreaPercentStacked:
                return false;

            // bar and column charts
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bar:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Histogram:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Pareto:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Waterfall:
                switch (labelPosition)
                {
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Center:
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.InsideBase:
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.InsideEnd:
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.OutsideEnd:
                        return true;
                }

                return false;

            // stacked bar and column charts
            case ZenbeMex.Drawing.Charts.ChartSeriesType.BarStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.BarPercentStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.ColumnStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.ColumnPercentStacked:
                switch (labelPosition)
                {
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Center:
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.InsideBase:
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.InsideEnd:
                        return true;
                }

                return false;

            // line charts
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bubble:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bubble3D:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Line:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.LineStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.LinePercentStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Scatter:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Stock:
                // The cast lets the value 0 pass even if it is not listed among the named
                // positions.
                return (int)labelPosition == 0 ||
                       labelPosition == global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Left ||
                       labelPosition == global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Right ||
                       labelPosition == global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Above ||
                       labelPosition == global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Below;

            // pie charts
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Pie:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Pie3D:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.PieOfBar:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.PieOfPie:
                switch (labelPosition)
                {
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Center:
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.InsideEnd:
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.OutsideEnd:
                    case ZenbeMex.Drawing.Charts.ChartDataLabelPosition.BestFit:
                        return true;
                }

                return false;

            // box-and-whisker charts
            case ZenbeMex.Drawing.Charts.ChartSeriesType.BoxAndWhisker:
                return labelPosition == global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Left ||
                       labelPosition == global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Right ||
                       labelPosition == global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Above ||
                       labelPosition == global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Below;

            // Types missing from every group, such as a value outside the listed members, throw
            // instead of returning false.
            default:
                throw new System.InvalidOperationException(StringTable.cgza(1247260488));
        }
    }

    /// <summary>
    /// Gets default value of the data label position property.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.ChartDataLabelPosition GetDefaultLabelPosition(ZenbeMex.Drawing.Charts.ChartSeriesType chartType)
    {
        // Each default returned here is a position that IsLabelPositionValid accepts for the same
        // type. For example, ColumnStacked yields Center, which the stacked group allows.
        switch (chartType)
        {
            // these charts doesn't support any data label position
            case ChartSeriesType.Area:
            case ChartSeriesType.AreaStacked:
            case ChartSeriesType.AreaPercentStacked:
            case ChartSeriesType.Area3D:
            case ChartSeriesType.Area3DStacked:
            case ChartSeriesType.Area3DPercentStacked:
            case ChartSeriesType.Bar3D:
            case ChartSeriesType.Bar3DStacked:
            case ChartSeriesType.Bar3DPercentStacked:
            case ChartSeriesType.Column3D:
            case ChartSeriesType.Column3DStacked:
            case ChartSeriesType.Column3DPercentStacked:
            case ChartSeriesType.Column3DClustered:
            case ChartSeriesType.Doughnut:
            case ChartSeriesType.Line3D:
            case ChartSeriesType.Radar:
            case ChartSeriesType.Surface:
            case ChartSeriesType.Surface3D:
            case ChartSeriesType.Treemap:
            case ChartSeriesType.Sunburst:
            case ChartSeriesType.ParetoLine:
            case ChartSeriesType.Funnel:
            case ChartSeriesType.RegionMap:
                // The -1 value marks types with no label position; the validator rejects every
                // position for these same types.
                return (ChartDataLabelPosition)(-1);

            // bar and column charts
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bar:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Column:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Histogram:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Pareto:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Waterfall:
                // OutsideEnd is the default here, and it is exactly the position the stacked group
                // below gives up.
                return global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.OutsideEnd;

            // stacked bar and column charts
            case ZenbeMex.Drawing.Charts.ChartSeriesType.BarStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.BarPercentStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.ColumnStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.ColumnPercentStacked:
                return global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Center;

            // line charts
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bubble:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Bubble3D:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Line:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.LineStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.LinePercentStacked:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Scatter:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Stock:
                // Right is allowed by the line group's check in IsLabelPositionValid.
                return global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Right;

            // pie charts
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Pie:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.Pie3D:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.PieOfBar:
            case ZenbeMex.Drawing.Charts.ChartSeriesType.PieOfPie:
                return global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.BestFit;

            // box-and-whisker charts
            case ZenbeMex.Drawing.Charts.ChartSeriesType.BoxAndWhisker:
                return global::ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Right;

            default:
                // This throws the same exception as IsLabelPositionValid, so both methods fail for
                // the same set of series types.
                throw new System.InvalidOperationException(StringTable.cgza(1247260488));
        }
    }

    /// <summary>
    /// Converts serial number to DateTime.
    /// </summary>
    /// <param name="serialDate">Serial number.</param>
    private static System.DateTime ConvertSerialDate(double serialDate)
    {
        // calculate whole number (date)
        double integer = System.Math.Round(serialDate);

        // calcluate fractional part (time)
        double fraction = serialDate - integer;

        // convert integer part of serialDate to DateTime
        System.DateTime roundedDateTime = System.DateTime.FromOADate(integer);

        // Math.Round splits the serial at the nearest whole day, using round-half-to-even, so the
        // fraction lies between -0.5 and 0.5. When MathUtil.adyp holds for that fraction, the
        // whole-day date is returned with no time added.
        if (MathUtil.adyp(fraction))
            return roundedDateTime;

        // add fraction second to date
        double seconds = System.Math.Round(fraction / 1.15740740727512e-05);
        // A negative fraction moves back from the rounded day. For example, 45000.75 rounds to
        // 45001, leaving -0.25. Dividing -0.25 by the constant rounds to -21600 seconds, giving
        // 18:00 on day 45000. For 45001.5, half-to-even rounds to 45002, leaving -0.5, which gives
        // -43200 seconds.
        return roundedDateTime.AddSeconds(seconds);
    }

    /// <summary>
    /// Returns a message for the current culture.
    /// </summary>
    /// <returns>Message.</returns>
    internal static string GetLocalizedString(
        System.Collections.Generic.Dictionary<string, string> messagesCollection)
    {
        // Lookup order is the full culture name, then its language part, then a fixed fallback
        // key. For example, "pt-BR" tries "pt-BR", then "pt", then the fallback. Unlike
        // TryGetValue, the dictionary indexer throws KeyNotFoundException if the fallback key is
        // absent.
        string currentCulture = CultureCatalog.bbvu();
        // Both '-' and '_' are treated as separators, so "pt-BR" and "pt_BR" both reduce to "pt".
        char[] charArray = new char[] { '-', '_' };

        // A null culture skips both lookups, which also keeps Split below from running on null.
        if (currentCulture == null)
            return messagesCollection[StringTable.cgza(1247037583)];

        string message = null;
        // A message stored under the exact culture name wins over one stored under its bare
        // language.
        if (messagesCollection.TryGetValue(currentCulture, out message))
            return message;

        // Only the text before the first separator is kept. For example, "zh_Hant_TW" becomes
        // "zh".
        string language = currentCulture.Split(charArray)[0];
        if (messagesCollection.TryGetValue(language, out message))
            return message;

        // This is reached only after both culture lookups miss.
        return messagesCollection[StringTable.cgza(1247037583)];
    }
}
