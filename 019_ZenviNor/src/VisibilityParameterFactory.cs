/// <summary>
/// Returns a newly constructed block visibility parameter object on each call.
/// </summary>
internal sealed class VisibilityParameterFactory : IBaseObjectProvider
{
    // Methods
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject() => new ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockVisibilityParameter();
}
