/// <summary>
/// Page source whose GetPage returns a new CadSunObject on every call.
/// </summary>
[LabelAttribute]
internal sealed class CacheFactory : IPageSource {
    public CacheFactory() {
    }

    public CadEntity8 GetPage() {
        return new CadSunObject();
    }
}
