/// <summary>
/// Implements IIfcTypeProvider by returning a new IFC4X3 IfcMeasureValue4X3 instance on every call.
/// </summary>
internal sealed class Ifc4X3MeasureValueFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() { return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcMeasureValue4X3(); }
}
