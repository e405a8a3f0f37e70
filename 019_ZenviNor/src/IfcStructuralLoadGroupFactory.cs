using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Provider returning a new IFC 2x3 structural load group entity on each call.
/// </summary>
internal sealed class IfcStructuralLoadGroupFactory : IEntityProvider2
{
    #region Methods
    /// <summary>
    /// create as an instance of the class implementing Entities.IfcStructuralLoadGroup2X3
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralLoadGroup2X3();
    }
    #endregion
}
