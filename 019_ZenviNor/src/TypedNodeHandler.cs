/// <summary>
/// Base for renderers that cast each incoming record to PrintSettings and pass it, with the
/// context, to the subclass's HandleTyped.
/// </summary>
internal abstract class TypedNodeHandler : ForwardingRenderer
{

    protected abstract void HandleTyped(PrintSettings settings, DeviceContext context);

    public override void RenderTo(FileCacheKey record, DeviceContext context)
    {
        PrintSettings settings = (PrintSettings)record;
        this.HandleTyped(settings, context);
    }
}
