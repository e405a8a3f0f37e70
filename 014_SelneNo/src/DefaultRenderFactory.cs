/// <summary>
/// Supplies pages through IPageSource; each GetPage call returns a new CadMaterialObject.
/// </summary>
[Label]
internal sealed class DefaultRenderFactory : IPageSource {
    public DefaultRenderFactory() {
    }
    public CadEntity8 GetPage() {
        return new CadMaterialObject();
    }
}
