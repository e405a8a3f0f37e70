/*
 * Provider whose GetBaseObject creates a new CadBlockFlipGrip object on every call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class BlockFlipGripFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadBlockFlipGrip();
    }
}
