/*
 * Entity provider that returns a new IFC2X3 transformer type entity from every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcTransformerType2X3Factory : IEntityProvider2
{
    #region Base

    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcTransformerType2X3();
    }
    #endregion
}
