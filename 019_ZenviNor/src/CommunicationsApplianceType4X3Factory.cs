using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates new <see cref="IfcCommunicationsApplianceType4X3"/> entities.
/// </summary>
internal sealed class CommunicationsApplianceType4X3Factory : IEntityProvider2
{
    /// <summary>
    /// Returns a fresh entity on every call; nothing is cached or shared between callers.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcCommunicationsApplianceType4X3();
    }
}
