/*
 * Entity provider that builds a new IFC4X3 tank entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates tank entities
/// </summary>
internal sealed class IfcTank4X3Factory : IEntityProvider2
{
    #region Base

    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcTank4X3();
    }

    #endregion
}
