/// <summary>
/// Creates a new IFC4X3 IfcDistributionCircuit entity on every GetEntity call.
/// </summary>
internal sealed class IfcDistributionCircuitFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDistributionCircuit4X3();
}
