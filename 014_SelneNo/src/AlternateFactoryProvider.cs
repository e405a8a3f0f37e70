/// <summary>
/// Supplies a new CadBlockBasePoint, typed as CadEntity8, on every GetPage call.
/// </summary>
[Label]
internal sealed class AlternateFactoryProvider : IPageSource
{
    public CadEntity8 GetPage() => new CadBlockBasePoint();
}
