/// <summary>
/// Returns a new MLeaderContextDataObject from every GetPage call.
/// </summary>
[Label]
internal sealed class PrimaryLuhFactory : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new MLeaderContextDataObject();
    }
}
