/// <summary>
/// Creates a fresh CadAcshHistoryClass instance as the base object on every call.
/// </summary>
internal sealed class ShHistoryObject : IBaseObjectProvider {
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject() {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadAcshHistoryClass();
    }
}
