using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Provider returning a new IFC 4x3 cable segment entity on each call.
/// </summary>
internal sealed class IfcCableSegmentFactory : IEntityProvider2
{
    #region Methods
    /// <summary>
    /// create as an instance of the class implementing Entities.IfcCableSegment4X3
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcCableSegment4X3();
    }
    #endregion
}
