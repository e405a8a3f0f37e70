/*
 * Returns a new IfcVertexPoint2X3 entity on every GetEntity call, through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcVertexPointFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcVertexPoint2X3();
    }
}
