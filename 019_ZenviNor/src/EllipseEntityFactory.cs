/*
 * Supplies a new CadEllipse each time an entity is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class EllipseEntityFactory : ICadEntityProvider
{
    public CadEntityBase GetCadEntity()
    {
        return new CadEllipse();
    }
}
