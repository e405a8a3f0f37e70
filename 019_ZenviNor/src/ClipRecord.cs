/// <summary>
/// Copies the record's fill-mode flags onto the device context and returns RenderResult2.cdwc
/// without drawing anything.
/// </summary>
internal sealed class ClipRecord : RectangleUnionBase {
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
        HeaderRecord2 header = (HeaderRecord2)record;
        context.SetPolyFillMode(
            header
                .GetFlags7());
        return RenderResult2.cdwc();
    }
}
