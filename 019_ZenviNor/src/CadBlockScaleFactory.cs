/*
 * Supplies a new CadBlockScaleAction each time a base object is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal sealed class CadBlockScaleFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadBlockScaleAction();
    }
}
