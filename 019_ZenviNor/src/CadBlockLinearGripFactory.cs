/// <summary>
/// Supplies a new CadBlockLinearGrip as a CAD base object on each call.
/// </summary>
internal sealed class CadBlockLinearGripFactory : IBaseObjectProvider
{
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockLinearGrip();
    }
}
