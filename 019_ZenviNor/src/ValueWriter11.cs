/// <summary>
/// Casts the record to LinkedItemHolder2 and registers its GetLink2() result with the device
/// context.
/// </summary>
internal sealed class ValueWriter11 : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        LinkedItemHolder2 g = (LinkedItemHolder2)a;
        c.RegisterHandle(g.GetLink2());
    }
}
