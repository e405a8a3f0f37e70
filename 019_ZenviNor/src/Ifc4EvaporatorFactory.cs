/*
 * Creates a new IFC4 evaporator entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4EvaporatorFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcEvaporator4();
    }
}
