/// <summary>
/// Returns a new IFC2X3 quantity count entity per call.
/// </summary>
internal sealed class QuantityCountFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcQuantityCount2X3();
    }
}
