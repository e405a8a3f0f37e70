/// <summary>
/// Page provider whose GetPage returns a new DimensionEntity on each call.
/// </summary>
[Label]
sealed class HtxFactory : IPageProvider
{
    public HtxFactory() { }

    public CadEntity5 GetPage()
    {
        return new DimensionEntity();
    }
}
