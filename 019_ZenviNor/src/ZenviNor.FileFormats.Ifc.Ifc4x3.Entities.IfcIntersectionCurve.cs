/*
 * Factory that produces a new IFC4x3 intersection curve entity on every call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3IntersectionCurveFactory : IEntityProvider2
{
    /// <summary>
    /// Object factory for IfcIntersectionCurve
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcIntersectionCurve4X3();
    }
}
