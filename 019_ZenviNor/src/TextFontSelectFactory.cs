/// <summary>
/// Supplies a new IFC2X3 text font select type instance for each request.
/// </summary>
internal sealed class TextFontSelectFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcTextFontSelect2X3();
    }
};
