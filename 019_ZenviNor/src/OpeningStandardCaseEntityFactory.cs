/*
 * Produces a new IfcOpeningStandardCase4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class OpeningStandardCaseEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcOpeningStandardCase4();
	}
}
