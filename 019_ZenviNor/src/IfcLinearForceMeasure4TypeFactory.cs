/*
 * Type provider that creates a new IFC4 linear force measure value on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcLinearForceMeasure4TypeFactory : IIfcTypeProvider
{
    #region Base
    /// <inheritdoc />
    public IIfcType GetIfcType()
    {
        return new IfcLinearForceMeasure4();
    }
    #endregion
}
