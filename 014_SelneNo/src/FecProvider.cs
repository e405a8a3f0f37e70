/// <summary>
/// Each GetPage call returns a new HatchEntity, typed as CadEntity5.
/// </summary>
[Label]
internal sealed class FecProvider : IPageProvider
{
    public FecProvider()
    {
    }

    public CadEntity5 GetPage() => new HatchEntity();
}
