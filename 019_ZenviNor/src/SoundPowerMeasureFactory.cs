/*
 * Supplies a new IFC4X3 sound power measure type instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.System;

internal sealed class SoundPowerMeasureFactory : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSoundPowerMeasure4X3();
	}
}
