/// <summary>
/// Creates a new IFC4 IfcElectricTimeControl entity on every GetEntity call.
/// </summary>
internal sealed class IfcElectricTimeControlFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcElectricTimeControl4();
}
