/*
 * Supplies a new IFC4X3 construction product resource entity each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
namespace ZenviNor
{
	internal sealed class ConstructionProductResourceFactory : IEntityProvider2
	{
		public IIfcEntity GetEntity()
		{
			return new IfcConstructionProductResource4X3();
		}
	}
}
