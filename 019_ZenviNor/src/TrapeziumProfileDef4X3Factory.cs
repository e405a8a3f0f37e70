/*
 * Returns a new IfcTrapeziumProfileDef4X3 entity for each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class TrapeziumProfileDef4X3Factory : IEntityProvider2
	{
		public IIfcEntity GetEntity()
		{
			return new IfcTrapeziumProfileDef4X3();
		}
	}
