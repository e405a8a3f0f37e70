/// <summary>
/// Page provider whose GetPage returns a new CadDimensionEntity on every call.
/// </summary>
[Label]
internal sealed class DefaultFactoryProvider2 : IPageProvider
{
    public CadEntity5 GetPage()
    {
        return new CadDimensionEntity();
    }
}
