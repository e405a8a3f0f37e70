/// <summary>
/// Each call to GetBuilder returns a fresh StringDictionaryEntry as the builder.
/// </summary>
[Tag]
internal sealed class FpxFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new StringDictionaryEntry();
    }
}
