/// <summary>
/// GetPage returns a fresh AssocNetworkEntity on each call; no state is kept.
/// </summary>
[Label]
internal sealed class ObjectFactory11 : IPageSource {
    public ObjectFactory11() {
    }

    public CadEntity8 GetPage() {
        return new AssocNetworkEntity();
    }
}
