/*
 * Type provider that returns a new IfcSoundPowerMeasure4 instance from each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcSoundPowerMeasure4TypeFactory : IIfcTypeProvider
{
    #region Base
    /// <inheritdoc />
    public IIfcType GetIfcType()
    {
        return new IfcSoundPowerMeasure4();
    }
    #endregion
}
