/// <summary>
/// Each GetPage call builds a fresh CadSectionViewStyle, returned as CadEntity8.
/// </summary>
[Label]
internal sealed class KezProvider : IPageSource
{
    public KezProvider()
    {
    }

    public CadEntity8 GetPage() => new CadSectionViewStyle();
}
