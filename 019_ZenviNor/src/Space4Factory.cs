/*
 * Returns a new IfcSpace4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Space4Factory : IEntityProvider2
	{
		public IIfcEntity GetEntity()
		{
			return new IfcSpace4();
		}
	}
