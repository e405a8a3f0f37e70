/// <summary>
/// Returns a new IfcMomentOfInertiaMeasure4X3 type instance on every GetIfcType call.
/// </summary>
internal sealed class MomentOfInertiaMeasure4X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMomentOfInertiaMeasure4X3();
    }
}
