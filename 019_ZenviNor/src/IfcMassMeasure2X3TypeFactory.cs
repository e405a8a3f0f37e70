/// <summary>
/// Produces a fresh IFC2X3 IfcMassMeasure2X3 type value on every GetIfcType call.
/// </summary>
internal sealed class IfcMassMeasure2X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMassMeasure2X3();
    }
}
