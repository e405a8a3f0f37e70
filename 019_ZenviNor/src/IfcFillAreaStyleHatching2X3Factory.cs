using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates fill area style hatching entities
/// </summary>
internal sealed class IfcFillAreaStyleHatching2X3Factory : IEntityProvider2
{
    #region Base

    /// <inheritdoc />
    public IIfcEntity GetEntity()
    {
        return new IfcFillAreaStyleHatching2X3();
    }
    #endregion
}
