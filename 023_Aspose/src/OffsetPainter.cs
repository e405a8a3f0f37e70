/*
 * Applies a viewport-offset record by shifting the context's viewport by its X and Y, cast to int,
 * then recomputing the mapping transform.
 */
using System.Drawing;

internal sealed class OffsetPainter : PainterBase
{
    internal override void Paint(ParentState state, System.Drawing.Graphics graphics, MetafileDeviceContext context)
    {
        ViewportOffsetRecord record = (ViewportOffsetRecord) (object) state;

        context.GetViewport().Offset((int) record.GetX(), (int) record.GetY());

        context.UpdateMappingTransform();
    }
}
