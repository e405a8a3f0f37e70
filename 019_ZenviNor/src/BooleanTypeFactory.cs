/// <summary>
/// Supplies a new IFC4 boolean type value on each GetIfcType call.
/// </summary>
internal sealed class BooleanTypeFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean4();
    }
}
