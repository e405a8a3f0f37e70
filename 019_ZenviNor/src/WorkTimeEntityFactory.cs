/*
 * Produces a new IfcWorkTime4 instance each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class WorkTimeEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcWorkTime4();
	}
}
