/// <summary>
/// Copies a point-position record's Left into the device context's text justify count and its Top
/// into its layout flags.
/// </summary>
internal sealed class PropertyCopier2 : EntityReaderBase {
    internal override void ReadFrom(ShapeRecord5 shapeRecord, RenderBridge renderBridge, DeviceContext2 deviceContext) {
        PointPosition pointPosition = (PointPosition)shapeRecord;
        deviceContext.SetTextJustifyCount(pointPosition.GetLeft());
        deviceContext.SetLayoutFlags(pointPosition.GetTop());
    }
}
