/*
 * Supplies a new IFC4 coil entity instance on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4CoilEntityFactory : IEntityProvider2
	{
		public IIfcEntity GetEntity()
		{
			return new IfcCoil4();
		}
	}
