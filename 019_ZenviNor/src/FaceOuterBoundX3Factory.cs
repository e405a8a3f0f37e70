/// <summary>
/// Returns a new IFC4X3 IfcFaceOuterBound entity from each GetEntity call.
/// </summary>
internal sealed class FaceOuterBoundX3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFaceOuterBound4X3();
    }
}
