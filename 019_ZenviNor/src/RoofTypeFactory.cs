/// <summary>
/// Returns a new IFC4 roof type entity whenever GetEntity is called.
/// </summary>
internal sealed class RoofTypeFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRoofType4();
    }
};
