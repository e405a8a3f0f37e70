/// <summary>
/// Render stage base. ProcessNode extends a clone of the context's host bounds by the entity
/// target's rectangle and lets TryPrepare end processing by returning true. Otherwise it hands the
/// context's font resource, when present, together with the entity payload, to the second abstract
/// hook. TryProcess accepts every entity.
/// </summary>
internal abstract class SceneRenderStage : ForwardingVisitorBase
{
    protected abstract bool TryPrepare(StoreHandle handle, DeviceContext context);
    protected abstract void __nb304dec13068cbddc89a9fbf(DisposableResource resource, StoreHandle handle, DeviceContext context);

    public override void ProcessNode(FileCacheKey entity1, DeviceContext context)
    {
        var entity = (ResourceKey5)entity1;
        IntRectangle bounds = entity.GetTarget().dzox();
        StoreHandle handle = context.GetHostBounds().Clone();
        handle.Add(bounds);
        if (TryPrepare(handle, context))
            return;

        DisposableResource resource = context.GetFont();
        if (resource != null)
        {
            StoreHandle payload = entity.GetPayload().cdsi();
            __nb304dec13068cbddc89a9fbf(resource, payload, context);
        }
    }

    internal override bool TryProcess(FileCacheKey entity, DeviceContext context)
    {
        return true;
    }
}
