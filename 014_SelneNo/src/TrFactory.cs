/// <summary>
/// Factory for render settings entities.
/// </summary>
[Label]
internal sealed class TrFactory : IPageSource
{
    /// <summary>
    /// Each call returns a new, empty render settings entity.
    /// </summary>
    public CadEntity8 GetPage()
    {
        return new CadRenderSettings2();
    }
}
