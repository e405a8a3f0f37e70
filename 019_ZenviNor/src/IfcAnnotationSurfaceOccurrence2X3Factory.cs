/*
 * Factory that returns a new IFC2X3 annotation surface occurrence entity from every GetEntity
 * call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcAnnotationSurfaceOccurrence2X3Factory : IEntityProvider2
{
    #region Base
    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcAnnotationSurfaceOccurrence2X3();
    }
    #endregion
}
