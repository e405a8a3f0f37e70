/// <summary>
/// Creates a new IFC4 IfcBuildingElementProxyType4 entity on each GetEntity call.
/// </summary>
internal sealed class BuildingElementProxyFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBuildingElementProxyType4();
    }
}
