/// <summary>
/// Returns a new IfcIlluminanceMeasure2X3 type value on each call.
/// </summary>
internal sealed class IlluminanceMeasure2X3Factory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcIlluminanceMeasure2X3();
    }
}
