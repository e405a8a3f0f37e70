/*
 * Supplies a fresh IfcPlanarBox2X3 entity on each call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcPlanarBox2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPlanarBox2X3();
    }
}
