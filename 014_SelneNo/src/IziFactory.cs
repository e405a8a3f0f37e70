/// <summary>
/// Each call to GetBuilder returns a fresh StyleRecord as the builder.
/// </summary>
[Tag]
internal sealed class IziFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new StyleRecord();
    }
}
