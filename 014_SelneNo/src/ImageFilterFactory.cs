/// <summary>
/// Page provider whose GetPage returns a new CadArc on every call.
/// </summary>
[Label]
internal sealed class ImageFilterFactory : IPageProvider {
    public ImageFilterFactory() {
    }
    public CadEntity5 GetPage() {
        return new CadArc();
    }
}
