/// <summary>
/// Casts the incoming record to ShortHolder and selects its value as the device context's bitmap
/// handle.
/// </summary>
internal sealed class ReferenceWriter4 : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        var holder = (ShortHolder)record;
        context.SelectBitmapHandle(holder.GetValue());
    }
}
