/// <summary>
/// Creates a fresh IfcPump4 entity instance on each GetEntity call.
/// </summary>
internal sealed class Pump4EntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPump4();
    }
}
