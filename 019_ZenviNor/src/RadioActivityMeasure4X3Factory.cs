using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Supplies a new IfcRadioActivityMeasure4X3 type instance on every GetIfcType call.
/// </summary>
internal sealed class RadioActivityMeasure4X3Factory : IIfcTypeProvider {
    public IIfcType GetIfcType() {
        return new IfcRadioActivityMeasure4X3();
    }
}
