/*
 * Entity provider that returns a new IfcRelSequence4 entity from each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcRelSequence4Factory : IEntityProvider2
{
    #region Base
    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcRelSequence4();
    }
    #endregion
}
