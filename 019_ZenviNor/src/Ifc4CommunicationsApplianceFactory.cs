/// <summary>
/// Returns a new IfcCommunicationsAppliance4 entity on every GetEntity call.
/// </summary>
internal sealed class Ifc4CommunicationsApplianceFactory : IEntityProvider2
{
    public global::ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCommunicationsAppliance4();
    }
}
