using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Creates product select types
/// </summary>
internal sealed class IfcProductSelect4TypeFactory : IIfcTypeProvider
{
    #region Base
    /// <inheritdoc />
    public IIfcType GetIfcType()
    {
        return new IfcProductSelect4();
    }
    #endregion
}
