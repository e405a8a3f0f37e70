/*
 * Factory that creates a fresh IFC2x3 reinforcement bar properties entity on each call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2x3ReinforcementBarPropertiesFactory : IEntityProvider2
{
    /// <summary>
    /// Object factory for IfcReinforcementBarProperties
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcReinforcementBarProperties2X3();
    }
}
