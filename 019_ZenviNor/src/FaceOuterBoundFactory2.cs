using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Each call yields a fresh IFC2X3 face outer bound entity.
/// </summary>
internal sealed class FaceOuterBoundFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFaceOuterBound2X3();
    }
}
