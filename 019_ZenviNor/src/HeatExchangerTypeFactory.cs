/// <summary>
/// Creates a new IFC2X3 heat exchanger type entity on every call.
/// </summary>
internal sealed class HeatExchangerTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcHeatExchangerType2X3();
}
