/*
 * Reports a worksheet's content-area width and height as the page size, measured in points, with
 * the default length unit for layout settings.
 */
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark;

internal sealed class WorksheetPageArea : PageMarginsBase {
    private readonly SpreadsheetWorksheet worksheet;

    public WorksheetPageArea(SpreadsheetWorksheet worksheet) {
    this.worksheet = worksheet;
}
    public override double PageWidth() {
    return worksheet.ContentAreaWidth;
}
    public override double PageHeight() {
    return worksheet.ContentAreaHeight;
}
    public override UnitOfMeasurement MeasureUnit() {
    return UnitOfMeasurement.Point;
}
    public override LengthUnit GetLayoutSettings() {
    return LengthUnit.Default;
}
}
