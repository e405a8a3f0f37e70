/*
 * Creates a new IfcComplexPropertyTemplate4X3 entity on every GetEntity call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcComplexPropertyTemplate4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcComplexPropertyTemplate4X3();
	}
}
