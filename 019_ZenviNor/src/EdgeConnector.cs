/// <summary>
/// Picks a brush by the record's second index and a pen by its first from the device context, then
/// loads both into the render bridge. If either index is at or past the handle table length, or if
/// either handle is null, the call returns without loading anything. Before loading, a raster brush
/// receives the inverse of the matrix that Clone returns from the bridge's target.
/// </summary>
internal sealed class EdgeConnector : RasterOperationRenderer
{
    internal override void RenderCore(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        UShortPair2 pair = (UShortPair2) a;
        if (pair.GetSecond() >= c.GetHandleTable().Length || pair.GetFirst() >= c.GetHandleTable().Length)
            return;
        DisposableResource brush = c.GetBrushHandle(pair.GetSecond());
        StoreHandle pen = c.GetPenHandle(pair.GetFirst());
        if (brush == null || pen == null)
            return;
        if (brush is RasterLayer)
        {
            RasterLayer layer = brush as RasterLayer;
            AffineMatrix8 matrix = b.GetTarget().Clone();
            matrix.Invert();
            layer.SetCommands(matrix);
            b.Load(layer, pen);
        }
        else
            b.Load(brush, pen);
    }
}
