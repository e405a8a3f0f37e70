/// <summary>
/// Page provider whose GetPage returns a new CadEntity6 on every call.
/// </summary>
[Label]
internal sealed class FendeviaProviderFactory : IPageProvider
{
    public CadEntity5 GetPage()
    {
        return new CadEntity6();
    }
}
