/*
 * Supplies a new IfcPipeFittingType2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2X3PipeFittingTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPipeFittingType2X3();
	}
}
