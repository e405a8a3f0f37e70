/// <summary>
/// Builder source whose every GetBuilder call returns a new MTextContextDataObject.
/// </summary>
[TagAttribute]
internal sealed class DbObjectFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new MTextContextDataObject();
    }
}
