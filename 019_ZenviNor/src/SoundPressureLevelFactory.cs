/// <summary>
/// Supplies an IFC4X3 sound pressure level measure.
/// </summary>
internal sealed class SoundPressureLevelFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSoundPressureLevelMeasure4X3();
    }
}
