/*
 * Creates a new IFC4 electric generator entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4ElectricGeneratorFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcElectricGenerator4();
    }
}
