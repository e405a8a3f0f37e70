/// <summary>
/// Returns a new IFC4 distribution port entity on each call.
/// </summary>
internal sealed class DistributionPortFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDistributionPort4();
    }
}
