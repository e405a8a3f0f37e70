using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates volume measure types
/// </summary>
internal sealed class IfcVolumeMeasure4X3TypeFactory : IIfcTypeProvider
{
    #region Base
    /// <inheritdoc />
    public IIfcType GetIfcType()
    {
        return new IfcVolumeMeasure4X3();
    }
    #endregion
}
