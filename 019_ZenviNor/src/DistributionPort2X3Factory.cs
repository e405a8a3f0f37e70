using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates new <see cref="IfcDistributionPort2X3"/> entities.
/// </summary>
internal sealed class DistributionPort2X3Factory : IEntityProvider2
{
    /// <summary>
    /// Returns a fresh entity on every call; nothing is cached or shared.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcDistributionPort2X3();
    }
}
