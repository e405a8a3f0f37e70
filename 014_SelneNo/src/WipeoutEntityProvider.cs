/// <summary>
/// Supplies a new CadWipeoutEntity on each GetPage call.
/// </summary>
[Label]
internal sealed class WipeoutEntityProvider : IPageProvider
{
    public WipeoutEntityProvider()
    {
    }

    public CadEntity5 GetPage()
    {
        return new CadWipeoutEntity();
    }
}
