/*
 * Supplies a new IFC2X3 chiller type entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ChillerTypeEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcChillerType2X3();
	}
}
