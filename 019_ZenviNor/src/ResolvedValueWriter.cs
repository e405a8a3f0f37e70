/// <summary>
/// Casts the record to ValueHolder9 and passes its target to the device context's SetStretchMode.
/// </summary>
internal sealed class ResolvedValueWriter : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 a, RenderBridge o, DeviceContext2 j)
    {
        ValueHolder9 holder = (ValueHolder9)a;
        j.SetStretchMode(holder.GetTarget());
    }
}
