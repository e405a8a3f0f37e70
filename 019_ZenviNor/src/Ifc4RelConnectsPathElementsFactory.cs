/*
 * Creates a new IFC4 relationship entity connecting path elements on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4RelConnectsPathElementsFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelConnectsPathElements4();
    }
}
