/*
 * Supplies a new IFC2X3 chamfer edge feature entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ChamferEdgeFeatureFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcChamferEdgeFeature2X3();
    }
}
