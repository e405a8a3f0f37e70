using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Provider returning a new IFC 2x3 boxed half-space entity on each call.
/// </summary>
internal sealed class IfcBoxedHalfSpaceFactory : IEntityProvider2
{
    #region Methods
    /// <summary>
    /// create as an instance of the class implementing Entities.IfcBoxedHalfSpace2X3
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcBoxedHalfSpace2X3();
    }
    #endregion
}
