using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates thermodynamic temperature measure types
/// </summary>
internal sealed class IfcThermodynamicTemperatureMeasure4X3TypeFactory : IIfcTypeProvider
{
    #region Base
    /// <inheritdoc />
    public IIfcType GetIfcType()
    {
        return new IfcThermodynamicTemperatureMeasure4X3();
    }
    #endregion
}
