/*
 * Applies a page transform record to a graphics context: the record's unit and scale set the unit
 * type, the zoom, and then the page unit together.
 */
using Aspose.Drawing;

internal sealed class FillRecordWriter : TransformRecordBase
{
    public FillRecordWriter()
    {
    }

    protected override void WriteFill(BoxRecord record, GraphicsContext context)
    {
        var pageRecord = (PageTransformRecord)record;
        context.SetUnitType(pageRecord.GetUnit());
        context.SetZoom(pageRecord.GetScale());
        context.SetPageUnit((GraphicsUnit)pageRecord.GetUnit(), pageRecord.GetScale());
    }
}
