/// <summary>
/// Provider whose GetBuilder returns a new AcmDictionaryBinder on every call.
/// </summary>
[Tag]
internal sealed class EsnProviderFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new AcmDictionaryBinder();
    }
}
