/*
 * Supplies a new IfcCurveStyle4X3 instance each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#pragma warning disable CS1591
internal sealed class CurveStyleFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCurveStyle4X3();
    }
}
#pragma warning restore CS1591
