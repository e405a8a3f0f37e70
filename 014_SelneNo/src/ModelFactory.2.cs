/// <summary>
/// Page provider whose GetPage returns a new CadPolylineHandler on every call.
/// </summary>
[LabelAttribute]
internal sealed class ModelFactory : IPageProvider {
    public ModelFactory() {
    }

    public CadEntity5 GetPage() {
        return new CadPolylineHandler();
    }
}
