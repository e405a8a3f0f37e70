/*
 * Supplies a new IfcVertex4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class VertexFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcVertex4();
    }
}
