/// <summary>
/// Casts the record to SectionData and stores its mask as the palette header's payload. It then
/// wraps the serialized header in a RasterLayer and registers that layer with the context.
/// </summary>
internal sealed class ViewEntityPresenter : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        SectionData section = (SectionData)(object)record;
        HeaderRecord header = section.GetPalette();
        header.SetPayload(section.GetMask());
        DisposableResource resource = new RasterLayer((Canvas2)header.Serialize());
        context.RegisterHandle(resource);
    }
}
