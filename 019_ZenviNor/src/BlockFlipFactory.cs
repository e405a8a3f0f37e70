/*
 * Supplies a new CadBlockFlipParameter as the base object on each call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class BlockFlipFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadBlockFlipParameter();
    }
}
