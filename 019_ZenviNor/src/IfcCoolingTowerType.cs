/*
 * Returns a new IFC4 IfcCoolingTowerType4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcCoolingTowerType : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCoolingTowerType4();
    }
}
