/// <summary>
/// Supplies a new IFC4X3 half-space solid entity on each GetEntity call.
/// </summary>
internal sealed class HalfSpaceSolidFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcHalfSpaceSolid4X3();
    }
}
