/// <summary>
/// Supplies a new IfcCoil4X3 instance on each GetEntity call.
/// </summary>
internal sealed class Ifc4x3CoilFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCoil4X3();
    }
}
