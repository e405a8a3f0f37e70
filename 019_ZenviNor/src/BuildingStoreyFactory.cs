/// <summary>
/// Creates a new IFC4 IfcBuildingStorey4 entity on each GetEntity call.
/// </summary>
internal sealed class BuildingStoreyFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBuildingStorey4();
    }
}
