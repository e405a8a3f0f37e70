/*
 * Creates a new IFC2X3 complex property entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ComplexPropertyEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcComplexProperty2X3();
	}
}
