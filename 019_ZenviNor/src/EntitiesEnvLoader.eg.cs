/// <summary>
/// Implements IIfcTypeProvider by returning a new IfcParameterValue2X3 instance on every call.
/// </summary>
internal sealed class Ifc2X3ParameterValueFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() { return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcParameterValue2X3(); }
}
