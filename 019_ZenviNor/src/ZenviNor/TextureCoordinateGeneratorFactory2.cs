/*
 * Returns a new IFC4X3 texture coordinate generator entity for each GetEntity request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
namespace ZenviNor
{
	internal sealed class TextureCoordinateGeneratorFactory2 : IEntityProvider2
	{
		public IIfcEntity GetEntity()
		{
			return new IfcTextureCoordinateGenerator4X3();
		}
	}
}
