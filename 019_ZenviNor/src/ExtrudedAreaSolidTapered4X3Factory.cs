/*
 * Creates a new IfcExtrudedAreaSolidTapered4X3 entity for every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ExtrudedAreaSolidTapered4X3Factory : IEntityProvider2
	{
		public IIfcEntity GetEntity()
		{
			return new IfcExtrudedAreaSolidTapered4X3();
		}
	}
