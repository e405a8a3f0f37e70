using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Provider returning a new IFC 4 plate entity on each call.
/// </summary>
internal sealed class IfcPlateFactory : IEntityProvider2
{
    #region Methods
    /// <summary>
    /// create as an instance of the class implementing Entities.IfcPlate4
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcPlate4();
    }
    #endregion
}
