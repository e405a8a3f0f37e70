/// <summary>
/// Builder provider returning a fresh CadDrawingSettings on every call.
/// </summary>
[Tag]
internal sealed class AebObjectFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder() => new CadDrawingSettings();
}
