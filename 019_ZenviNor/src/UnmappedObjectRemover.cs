/// <summary>
/// Looks up the object-table entry at the record's object index. Only when that entry is
/// PaletteData does the index become the context's palette handle; any other object leaves the
/// context unchanged.
/// </summary>
internal sealed class UnmappedObjectRemover : ArrayWriterBase
{
    internal override void Apply(
        FileCacheKey record, DeviceContext context)
    {
        EntityRecord8 entity = (EntityRecord8)(object)record;

        if (context.GetObjectTable().GetObject(entity.GetObjectIndex()) is PaletteData)
        {
            context.SetPaletteHandle(entity.GetObjectIndex());
        }
    }
}
