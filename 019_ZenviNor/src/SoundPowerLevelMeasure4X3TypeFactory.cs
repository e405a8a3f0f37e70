/*
 * Supplies a new IFC4X3 sound power level measure type on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class SoundPowerLevelMeasure4X3TypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcSoundPowerLevelMeasure4X3();
	}
}
