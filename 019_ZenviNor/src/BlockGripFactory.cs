/// <summary>
/// Creating default version of the object model.
/// </summary>
internal sealed class BlockGripFactory : IBaseObjectProvider
{
    /// <summary>
    /// Creates the <see cref="ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockXYGrip"/> object model.
    /// </summary>
    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        return new ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockXYGrip();
    }
}
