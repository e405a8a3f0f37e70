/// <summary>
/// Supplies a fresh IFC4 boxed half-space entity on every GetEntity call.
/// </summary>
internal sealed class BoxedHalfSpaceFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBoxedHalfSpace4();
    }
};
