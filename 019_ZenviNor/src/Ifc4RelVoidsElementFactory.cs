/*
 * Creates a new IFC4 voids-element relationship entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4RelVoidsElementFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelVoidsElement4();
    }
}
