/// <summary>
/// Casts the record to ItemHolder and registers its item with the device context.
/// </summary>
internal sealed class LabelWriter : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        ItemHolder g = (ItemHolder)a;
        c.RegisterHandle(g.GetItem());
    }
}
