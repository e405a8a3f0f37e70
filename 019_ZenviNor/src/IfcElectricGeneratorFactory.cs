/// <summary>
/// Creates a new IFC4X3 IfcElectricGenerator entity on every GetEntity call.
/// </summary>
internal sealed class IfcElectricGeneratorFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcElectricGenerator4X3();
}
