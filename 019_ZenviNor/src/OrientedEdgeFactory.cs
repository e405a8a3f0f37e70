using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Each call yields a fresh IFC2X3 oriented edge entity.
/// </summary>
internal sealed class OrientedEdgeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcOrientedEdge2X3();
    }
}
