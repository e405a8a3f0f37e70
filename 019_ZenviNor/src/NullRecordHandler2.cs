/// <summary>
/// Registers a fresh empty object with the device context and returns cdwc(), ignoring the record
/// and the bridge.
/// </summary>
internal sealed class NullRecordHandler2 : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 edt, RenderBridge gs, DeviceContext2 context)
    {
        DeviceContext2 deviceContext = context;
        deviceContext.RegisterHandle(new System.Object());
        return RenderResult2.cdwc();
    }
}
