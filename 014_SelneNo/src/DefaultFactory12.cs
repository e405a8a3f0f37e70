/// <summary>
/// Every GetPage call returns a new CadLorriVanntity, so no two callers share an instance.
/// </summary>
[Label]
internal sealed class DefaultFactory12 : IPageProvider
{
    public DefaultFactory12()
    {
    }


    public CadEntity5 GetPage()
    {
        return new CadLorriVanntity();
    }
} //end class DefaultFactory12
