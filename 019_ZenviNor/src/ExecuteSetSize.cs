/// <summary>
/// Casts the record to PairRecord3, passes its two values (truncated to int) to the viewport
/// rectangle's eirh, then returns RenderResult2.cdwc().
/// </summary>
internal sealed class ExecuteSetSize : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        PairRecord3 pair = (PairRecord3)record;
        context.GetViewportRect().eirh((int)pair.ajan(), (int)pair.ajal());

        return RenderResult2.cdwc();
    }
}
