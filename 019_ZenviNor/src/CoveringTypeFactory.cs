/// <summary>
/// Creates a new IFC2X3 covering type entity on each GetEntity call.
/// </summary>
internal sealed class CoveringTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcCoveringType2X3();
    }
}
