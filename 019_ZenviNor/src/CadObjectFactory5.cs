/*
 * Returns a new DetailViewStyle object each time a base object is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadObjectFactory5 : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new DetailViewStyle();
    }
}
