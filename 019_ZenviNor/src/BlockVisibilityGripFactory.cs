/*
 * Provider that returns a new CadBlockVisibilityGrip on each GetBaseObject call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class BlockVisibilityGripFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadBlockVisibilityGrip();
    }
}
