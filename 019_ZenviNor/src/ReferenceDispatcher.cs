/// <summary>
/// Looks up the handle's value in the device context's object table and applies that object to the
/// context only when it is a StyleRecord3 or a DicomFileInfo. Any other object is ignored, and an
/// entity that is not a HandleValue makes the cast throw.
/// </summary>
internal sealed class ReferenceDispatcher : ArrayWriterBase
{
    internal override void Apply(FileCacheKey entity, DeviceContext mapping)
    {
        HandleValue arc = (HandleValue)entity;
        object layer = mapping.GetObjectTable().FindObject(arc.GetValue());
        if (layer is StyleRecord3)
        {
            mapping.GetObjectTable().ApplyObject(arc.GetValue(), mapping);
            return;
        }
        if (layer is DicomFileInfo)
        {
            mapping.GetObjectTable().ApplyObject(arc.GetValue(), mapping);
        }
    }

}
