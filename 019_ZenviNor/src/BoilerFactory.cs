/*
 * Returns a new IFC4X3 boiler entity on every GetEntity call.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class BoilerFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcBoiler4X3();
}
