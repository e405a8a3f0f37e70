using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Default implementation of specification interface
/// </summary>
/// <remarks>
/// IFC specification 4x3 version interface implementation
/// </remarks>
internal sealed class ReinforcementBarPropertiesFactory : IEntityProvider2
{
    /// <returns>IfcReinforcementBarProperties4X3 object which contains specification implementation</returns>
    public IIfcEntity GetEntity()
    {
        // Each call builds a new IFC4x3 reinforcement bar properties instance.
        return new IfcReinforcementBarProperties4X3();
    }
}
