/// <summary>
/// Creates a new IFC2X3 IfcCurveBoundedPlane2X3 entity on each GetEntity call.
/// </summary>
internal sealed class CurveBoundedPlane2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCurveBoundedPlane2X3();
    }
}
