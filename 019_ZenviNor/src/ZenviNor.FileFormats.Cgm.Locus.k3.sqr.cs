using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates IFC2X3 angular dimension entities, a new instance on each call.
/// </summary>
internal sealed class Ifc2x3AngularDimensionFactory : IEntityProvider2
{
    /// <summary>
    /// Object factory for IfcAngularDimension
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcAngularDimension2X3();
    }
}
