/*
 * Returns a new IfcSoundPowerLevelMeasure4 type object on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class SoundPowerLevelMeasure4TypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSoundPowerLevelMeasure4();
    }
}
