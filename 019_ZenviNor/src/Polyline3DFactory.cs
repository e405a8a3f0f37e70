/*
 * Returns a new CadPolyline3D entity on every GetCadEntity call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;

internal sealed class Polyline3DFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadPolyline3D();
    }
}
