/*
 * Creates a new IfcFaceBasedSurfaceModel4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class FaceBasedSurfaceModelFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcFaceBasedSurfaceModel4(); }
}
