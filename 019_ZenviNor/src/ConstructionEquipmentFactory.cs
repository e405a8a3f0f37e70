/// <summary>
/// Creates a new IFC2X3 construction equipment resource entity on each call.
/// </summary>
internal sealed class ConstructionEquipmentFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcConstructionEquipmentResource2X3();
    }
}
