/// <summary>
/// Each GetPage call returns a new CadDimAssociation as a CadEntity8.
/// </summary>
[Label]
internal sealed class ObjectFactoryThree : IPageSource
{
    public ObjectFactoryThree()
    {
    }

    public CadEntity8 GetPage()
    {
        return new CadDimAssociation();
    }
}
