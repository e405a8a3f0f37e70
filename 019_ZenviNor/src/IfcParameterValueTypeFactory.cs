/// <summary>
/// Supplies a new IFC4X3 IfcParameterValue type instance on each call.
/// </summary>
internal sealed class IfcParameterValueTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() =>
        new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcParameterValue4X3();
}
