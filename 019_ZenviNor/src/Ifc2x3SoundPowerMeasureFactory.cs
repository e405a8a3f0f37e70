/*
 * Returns a new IFC2X3 sound power measure type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class Ifc2x3SoundPowerMeasureFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcSoundPowerMeasure2X3();
	}
}
