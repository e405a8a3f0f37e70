/// <summary>
/// Returns a new IfcRotationalFrequencyMeasure4 type instance on every GetIfcType call.
/// </summary>
internal sealed class Ifc4RotationalFrequencyMeasureFactory : IIfcTypeProvider
{
    public global::ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcRotationalFrequencyMeasure4();
    }
}
