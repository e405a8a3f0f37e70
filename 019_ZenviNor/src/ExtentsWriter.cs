/// <summary>
/// Applies a short range to the window of a device context.
/// </summary>
internal sealed class ExtentsWriter : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 entity, RenderBridge reader, DeviceContext2 table)
    {
        // The entity must be a ShortRange. The upper value is passed first, then the lower.
        ShortRange view = (ShortRange)((object)entity);
        table.GetWindowRect().SetExtents((int)view.GetUpper(), (int)view.GetLower());
        // The base transform is recomputed after the extents change, so it reflects the new
        // window.
        table.UpdateBaseTransform();
    }
}
