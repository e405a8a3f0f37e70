/*
 * Supplies a new IFC4X3 IfcVertexLoop4X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcVertexLoopFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcVertexLoop4X3();
    }
}
