/*
 * Links a chart series' name to the value this wrapper gets and sets, and after each apply writes
 * the displayed series name into the referenced worksheet cell when the title refers to one cell.
 * A title that refers to a multi-cell area blocks applying, and a wrapper whose title refers to
 * any cell or area cannot be copied. A copy finds its series by the original series' position in
 * the original chart and takes the same position in the new shape's chart.
 */
using System;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;

internal sealed class SeriesNameReference : ChartShapeWrapper
{
    private readonly Series series;
    private readonly Cell titleCell;
    private readonly bool isTitleRange;

    internal SeriesNameReference(ChartShape chartShape, Series series, ReferredArea titleRef) : base(chartShape)
    {
        this.series = series;
        this.titleCell = findCell(titleRef);
        // A multi-cell area yields no cell from findCell yet is remembered, so OnBeforeApply can
        // reject it.
        this.isTitleRange = null != titleRef && titleRef.IsArea;
    }

    private SeriesNameReference(SeriesNameReference sample, ChartShape thisShape) : base(sample, thisShape)
    {
        if (null != sample.titleCell || sample.isTitleRange)
            throw new InvalidOperationException("Can not copy a chart with a series name referencing a cell.");

        // Depends on both charts listing their series in the same order; findSeriesIndex throws if
        // the series is no longer in the original chart.
        this.series = thisShape.Chart.NSeries[sample.findSeriesIndex()];
        this.titleCell = null;
        this.isTitleRange = false;
    }

    /// <summary>
    /// No cell is returned for a null reference, an external link, a multi-cell area, or a sheet
    /// name not found in the chart's workbook.
    /// </summary>
    private Cell findCell(ReferredArea titleRange)
    {
        if (null == titleRange)
            return null;

        if (titleRange.IsExternalLink)
            return null;

        if (titleRange.IsArea)
            return null;

        Worksheet titleSheet = ChartShape().Chart.Worksheet.Workbook.Worksheets[titleRange.SheetName];
        if (null == titleSheet)
            return null;

        return titleSheet.Cells[titleRange.StartRow, titleRange.StartColumn];
    }

    private int findSeriesIndex()
    {
        SeriesCollection seriesList = ChartShape().Chart.NSeries;
        for (int i = 0; i < seriesList.Count; i++)
            if (seriesList[i] == series)
                return i;

        throw new InvalidOperationException();
    }

    protected override void OnBeforeApply()
    {
        if (isTitleRange)
            throw new InvalidOperationException("Can not build a chart with a series name referencing multiple cells.");
    }

    protected override void OnAfterApply()
    {
        // The cell mirrors the series' display name after the apply.
        if (null != titleCell)
            titleCell.Value = GetRawValue();
    }

    protected override ChainNode2 Copy(IShapeMapper mapper)
    {
        return new SeriesNameReference(this, ResolveShape(mapper));
    }

    protected override object GetRawValue()
    {
        return SheetCellHelpers.GetSeriesDisplayName(series);
    }

    protected override void SetRawValue(object value)
    {
        // A null value clears the series name to an empty string; other values are stored through
        // ToString.
        series.Name = (null == value) ? string.Empty : value.ToString();
    }

    internal override DefaultValue GetDefaultValue()
    {
        return DefaultValue.LOW;
    }
}
