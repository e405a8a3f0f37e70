/// <summary>
/// Sets the device context's foreground colour from the style of the record. The record is cast
/// straight to StyleContainer, so a record of any other type throws.
/// </summary>
internal sealed class PayloadSerializer3 : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        StyleContainer container = (StyleContainer)record;
        context.SetForegroundColor(container.GetStyle().eiqa());
    }
}
