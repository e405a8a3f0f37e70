/*
 * Creates a new IfcStructuralPointConnection4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class StructuralPointConnectionFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralPointConnection4X3();
	}
}
