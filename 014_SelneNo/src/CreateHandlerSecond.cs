/// <summary>
/// Returns a newly created BlockRepresentationRegistration each time GetBuilder is called.
/// </summary>
[TagAttribute]
internal sealed class CreateHandlerSecond : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new BlockRepresentationRegistration();
    }
}
