/*
 * Hands out a new, empty angular dimension entity on every request.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class AngularDimensionFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadAngularDimension();
    }
}
