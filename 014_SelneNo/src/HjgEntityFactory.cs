/// <summary>
/// Page source whose GetPage returns a new RasterVariablesRecord on each call.
/// </summary>
[Label]
internal sealed class HjgEntityFactory : IPageSource
{
    public HjgEntityFactory()
    {
    }

    public CadEntity8 GetPage()
    {
        return new RasterVariablesRecord();
    }
}
