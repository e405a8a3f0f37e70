using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates globally unique id types
/// </summary>
internal sealed class IfcGloballyUniqueId4X3TypeFactory : IIfcTypeProvider
{
    #region Base
    /// <inheritdoc />
    public IIfcType GetIfcType()
    {
        return new IfcGloballyUniqueId4X3();
    }
    #endregion
}
