/*
 * GetBaseObject builds a new CadGroup on every call, so no two callers share one.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadGroupFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadGroup();
    }
}
