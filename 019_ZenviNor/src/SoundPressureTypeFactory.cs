/*
 * Hands out a new IfcSoundPressureMeasure4 type value each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

internal sealed class SoundPressureTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcSoundPressureMeasure4();
	}
}
