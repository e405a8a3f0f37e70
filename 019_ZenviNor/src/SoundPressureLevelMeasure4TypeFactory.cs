/*
 * Produces a new IfcSoundPressureLevelMeasure4 on every GetIfcType call; nothing is cached.
 */
using ZenviNor.FileFormats.Ifc.DataObjects;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class SoundPressureLevelMeasure4TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcSoundPressureLevelMeasure4();
    }
}
