/*
 * Supplies a new IFC4X3 face-based surface model entity per call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class FaceBasedSurfaceModelFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFaceBasedSurfaceModel4X3();
    }
}
