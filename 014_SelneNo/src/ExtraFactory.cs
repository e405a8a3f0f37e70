/// <summary>
/// Returns a new FieldListNode on every GetBuilder call, never a shared instance.
/// </summary>
[TagAttribute]
internal sealed class ExtraFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new FieldListNode();
    }
}
