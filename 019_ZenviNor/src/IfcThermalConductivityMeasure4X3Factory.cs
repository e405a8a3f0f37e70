/*
 * Creates a new IfcThermalConductivityMeasure4X3 instance each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcThermalConductivityMeasure4X3Factory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcThermalConductivityMeasure4X3();
    }
}
