/*
 * Produces a new IfcCondenserType2X3 instance each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class CondenserTypeEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCondenserType2X3();
	}
}
