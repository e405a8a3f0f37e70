/*
 * Creates a new IfcElementAssemblyType4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4ElementAssemblyTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcElementAssemblyType4();
	}
}
