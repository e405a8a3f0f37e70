/// <summary>
/// Returns a new IfcRotationalFrequencyMeasure2X3 type instance on every GetIfcType call.
/// </summary>
internal sealed class Ifc2x3RotationalFrequencyMeasureFactory : IIfcTypeProvider
{
    public global::ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRotationalFrequencyMeasure2X3();
    }
}
