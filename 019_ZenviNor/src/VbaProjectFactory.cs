/*
 * Implements IBaseObjectProvider; each GetBaseObject call returns a new CadVbaProject.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class VbaProjectFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadVbaProject();
    }
}
