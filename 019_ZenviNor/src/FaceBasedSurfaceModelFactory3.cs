/*
 * Returns a new IFC2X3 face-based surface model entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class FaceBasedSurfaceModelFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcFaceBasedSurfaceModel2X3(); }
}
