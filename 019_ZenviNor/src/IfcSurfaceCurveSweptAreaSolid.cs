/*
 * Supplies a new IfcSurfaceCurveSweptAreaSolid4X3 entity on every GetEntity call; nothing is
 * cached.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcSurfaceCurveSweptAreaSolid : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcSurfaceCurveSweptAreaSolid4X3();
    }
}
