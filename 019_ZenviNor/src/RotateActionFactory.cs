/// <summary>
/// Supplies a new CadBlockRotateAction instance on every GetBaseObject call.
/// </summary>
internal sealed class RotateActionFactory : IBaseObjectProvider {
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockRotateAction();
    }
}
