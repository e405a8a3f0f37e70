/*
 * Creates a fresh IFC4X3 building storey entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class BuildingStoreyFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBuildingStorey4X3();
    }
}
