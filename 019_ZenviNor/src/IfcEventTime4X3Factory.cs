/*
 * Entity provider that creates a new IFC4X3 event time entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcEventTime4X3Factory : IEntityProvider2
{
    #region Base
    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcEventTime4X3();
    }
    #endregion
}
