/*
 * Produces a new CadAcshPyramidClass on each call, as the base object for this provider.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class PyramidObjectCreator : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadAcshPyramidClass();
    }
}
