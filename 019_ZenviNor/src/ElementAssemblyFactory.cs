/*
 * Hands out a new IfcElementAssembly2X3 entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class ElementAssemblyFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcElementAssembly2X3();
	}
}
