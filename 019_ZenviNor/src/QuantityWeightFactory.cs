/// <summary>
/// Creates a new IFC4X3 weight quantity entity on every GetEntity call.
/// </summary>
internal sealed class QuantityWeightFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcQuantityWeight4X3();
    }
}
