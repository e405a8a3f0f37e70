/*
 * Supplies a new IfcSoundProperties2X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class SoundPropertiesFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSoundProperties2X3();
	}
}
