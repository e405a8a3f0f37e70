using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Provider returning a new IFC 4 building element proxy entity on each call.
/// </summary>
internal sealed class IfcBuildingElementProxyFactory : IEntityProvider2
{
    #region Methods
    /// <summary>
    /// create as an instance of the class implementing Entities.IfcBuildingElementProxy4
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcBuildingElementProxy4();
    }
    #endregion
}
