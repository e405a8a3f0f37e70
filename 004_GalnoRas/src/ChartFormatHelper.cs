/*
 * Reads and writes chart formatting for four element kinds of a shape: area, border, marker area
 * and marker border. GetElementKindForChart decides which kinds a chart type has, and the
 * per-element methods branch on one ElementKind to the matching Area or Line object before acting
 * on it. Colours pass as ARGB ints; gradient fills are read from their first stop, and writes to a
 * gradient recolour every stop that shares the first stop's colour. Any other element value throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Drawing;
using Aspose.Cells.Charts;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Cells.Style;
using GalnoRas.Comparison.Result;
using Cells = Aspose.Cells;
using CellsDrawing = Aspose.Cells.Drawing;

internal static class ChartFormatHelper
{
    internal static readonly ElementKind[] ChartKindMap;


    #region CompareChart
    /// <summary>
    /// Maps Aspose ChartType to an element kind.
    /// </summary>
    internal static ElementKind GetElementKindForChart(ChartType chartType, bool alternate)
    {
        // Stock and surface charts report no comparable elements. The other groups differ in
        // whether a border and markers are reported, and alternate narrows the set.
        switch (chartType)
        {
            case ChartType.StockHighLowClose:
            case ChartType.StockOpenHighLowClose:
            case ChartType.StockVolumeHighLowClose:
            case ChartType.StockVolumeOpenHighLowClose:
            case ChartType.Surface3D:
            case ChartType.SurfaceWireframe3D:
            case ChartType.SurfaceContour:
            case ChartType.SurfaceContourWireframe:
                return ElementKind.None;

            case ChartType.Line:
            case ChartType.LineStacked:
            case ChartType.Line100PercentStacked:
            case ChartType.Radar:
            case ChartType.ScatterConnectedByCurvesWithoutDataMarker:
            case ChartType.ScatterConnectedByLinesWithoutDataMarker:
                // Without alternate these marker-less line types still report marker area and
                // marker border along with the border.
                return alternate ? ElementKind.Border : (ElementKind.Border | ElementKind.MarkerArea | ElementKind.MarkerBorder);

            case ChartType.LineWithDataMarkers:
            case ChartType.LineStackedWithDataMarkers:
            case ChartType.Line100PercentStackedWithDataMarkers:
            case ChartType.RadarWithDataMarkers:
            case ChartType.ScatterConnectedByCurvesWithDataMarker:
            case ChartType.ScatterConnectedByLinesWithDataMarker:
                return ElementKind.Border | ElementKind.MarkerArea | ElementKind.MarkerBorder;

            case ChartType.Scatter:
                // For plain scatter, alternate drops the border and keeps only the marker
                // elements.
                return alternate ? (ElementKind.MarkerArea | ElementKind.MarkerBorder) : (ElementKind.Border | ElementKind.MarkerArea | ElementKind.MarkerBorder);

            case ChartType.Line3D:
            case ChartType.Pie:
            case ChartType.Pie3D:
            case ChartType.PiePie:
            case ChartType.PieExploded:
            case ChartType.Pie3DExploded:
            case ChartType.PieBar:
            case ChartType.Pyramid:
            case ChartType.PyramidStacked:
            case ChartType.Pyramid100PercentStacked:
            case ChartType.PyramidBar:
            case ChartType.PyramidBarStacked:
            case ChartType.PyramidBar100PercentStacked:
            case ChartType.PyramidColumn3D:
            case ChartType.RadarFilled:
            default:
                // Pie, pyramid, filled radar, Line3D and any type not listed all fall here,
                // reporting the area and, unless alternate, the border.
                return alternate ? ElementKind.Area : (ElementKind.Area | ElementKind.Border);
        }
    }


    /// <summary>
    /// element must be exactly one kind; a combined flag value such as Border | MarkerArea reaches
    /// the default branch and throws.
    /// </summary>
    internal static FormattingType GetFormattingTypeForElement(IShapeGeometry2 shape, ElementKind element)
    {
        switch (element)
        {
            case ElementKind.Area:
                return shape.GetArea().Formatting;
                
            case ElementKind.Border:
                return GetLineFormattingType(shape.GetBorder());

            case ElementKind.MarkerArea:
                return shape.GetMarkerArea().Formatting;

            default:
                if (element != ElementKind.MarkerBorder)
                    throw new ArgumentOutOfRangeException("element");
                return GetLineFormattingType(shape.GetMarkerBorder());
        }
    }

    private static FormattingType GetLineFormattingType(CellsDrawing.Line line)
    {
        // Only Automatic and None map directly; every other line formatting type, including Solid
        // and Gradient, is reported as Custom.
        switch (line.FormattingType)
        {
            default:
                return FormattingType.Custom;

            case ChartLineFormattingType.Automatic:
                return FormattingType.Automatic;

            case ChartLineFormattingType.None:
                return FormattingType.None;
        }
    }


    internal static bool IsSolidFormatted(IShapeGeometry2 shape, ElementKind element)
    {
        switch (element)
        {
            case ElementKind.Area:
                return IsSolidArea(shape.GetArea());
                
            case ElementKind.Border:
                return IsSolidLine(shape.GetBorder());

            case ElementKind.MarkerArea:
                return IsSolidArea(shape.GetMarkerArea());

            default:
                if (element != ElementKind.MarkerBorder)
                    throw new ArgumentOutOfRangeException("element");
                return IsSolidLine(shape.GetMarkerBorder());
        }
    }

    internal static bool IsSolidArea(CellsDrawing.Area area)
    {
        return area.FillFormat.FillType == CellsDrawing.FillType.Solid;
    }

    internal static bool IsSolidLine(CellsDrawing.Line line)
    {
        return line.FormattingType == ChartLineFormattingType.Solid;
    }


    internal static int GetElementArgb(IShapeGeometry2 shape, ElementKind element)
    {
        switch (element)
        {
            case ElementKind.Area:
                return GetAreaArgb(shape.GetArea());

            case ElementKind.Border:
                return GetLineArgb(shape.GetBorder());

            case ElementKind.MarkerArea:
                return GetAreaArgb(shape.GetMarkerArea());

            default:
                if (element != ElementKind.MarkerBorder)
                    throw new ArgumentOutOfRangeException("element");
                return GetLineArgb(shape.GetMarkerBorder());
        }
    }

    internal static int GetAreaArgb(CellsDrawing.Area area)
    {
        // Gradient areas report their first stop's colour; every other fill type reports
        // ForegroundColor.
        if (area.FillFormat.FillType == CellsDrawing.FillType.Gradient)
            return GetGradientArgb(area.FillFormat.GradientFill);

        return ColorHelper.ToArgb(area.ForegroundColor);
    }

    internal static int GetLineArgb(CellsDrawing.Line line)
    {
        if (line.FormattingType == ChartLineFormattingType.Gradient)
            return GetGradientArgb(line.GradientFill);

        return ColorHelper.ToArgb(line.Color);
    }

    private static int GetGradientArgb(CellsDrawing.GradientFill gradient)
    {
        // An empty stop list yields 0 instead of indexing into it.
        if (gradient.GradientStops.Count <= 0)
            return 0;

        return gradient.GradientStops[0].CellsColor.Argb;
    }


    internal static void SetElementColor(IShapeGeometry2 shape, ElementKind element, Color color)
    {
        SetElementArgb(shape, element, color.ToArgb());
    }

    internal static void SetElementArgb(IShapeGeometry2 shape, ElementKind element, int argb)
    {
        switch (element)
        {
            case ElementKind.Area:
                SetAreaArgb(shape.GetArea(), argb);
                break;

            case ElementKind.Border:
                SetLineArgb(shape.GetBorder(), argb);
                break;

            case ElementKind.MarkerArea:
                SetAreaArgb(shape.GetMarkerArea(), argb);
                break;

            case ElementKind.MarkerBorder:
                SetLineArgb(shape.GetMarkerBorder(), argb);
                break;

            default:
                throw new ArgumentOutOfRangeException("element");
        }
    }

    private static void SetAreaArgb(CellsDrawing.Area area, int argb)
    {
        if (area.FillFormat.FillType == CellsDrawing.FillType.Gradient)
            SetGradientArgb(area.FillFormat.GradientFill, argb);
        else
            area.ForegroundColor = ColorHelper.FromArgb(argb);
    }

    private static void SetLineArgb(CellsDrawing.Line line, int argb)
    {
        if (line.FormattingType == ChartLineFormattingType.Gradient)
            SetGradientArgb(line.GradientFill, argb);
        else
            line.Color = ColorHelper.FromArgb(argb);
    }

    /// <summary>
    /// Recolours every stop that matches the first stop's original colour, so stops [red, blue,
    /// red] become [new, blue, new].
    /// </summary>
    private static void SetGradientArgb(CellsDrawing.GradientFill gradient, int argb)
    {
        int num = 0;

        for (var i = 0; i < gradient.GradientStops.Count; i++)
        {
            Cells.CellsColor color = gradient.GradientStops[i].CellsColor;
            int current = color.Argb;
            if (i == 0)
                num = current;

            if (num == current)
                color.Color = ColorHelper.FromArgb(argb);
        }
    }
    #endregion
}
