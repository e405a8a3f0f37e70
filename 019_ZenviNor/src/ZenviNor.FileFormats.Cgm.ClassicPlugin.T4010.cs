/*
 * Factory that returns a new IFC2x3 context-dependent unit entity on every call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2x3ContextDependentUnitFactory : IEntityProvider2
{
    /// <summary>
    /// Object factory for IfcContextDependentUnit
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcContextDependentUnit2X3();
    }
}
