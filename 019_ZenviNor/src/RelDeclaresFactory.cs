/*
 * Returns a new IFC4 rel-declares entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class RelDeclaresFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelDeclares4();
	}
}
