/// <summary>
/// Returns a new IFC4 IfcFaceOuterBound entity from each GetEntity call.
/// </summary>
internal sealed class FaceOuterBoundFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFaceOuterBound4();
    }
}
