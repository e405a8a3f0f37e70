/*
 * Returns a new IfcCompressorType4X3 entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
internal sealed class CompressorTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCompressorType4X3();
	}
}
