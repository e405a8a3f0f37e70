/// <summary>
/// Supplies a new IFC4 quantity length entity on each GetEntity call.
/// </summary>
internal sealed class QuantityLengthFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcQuantityLength4();
    }
}
