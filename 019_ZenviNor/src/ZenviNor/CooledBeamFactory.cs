/*
 * Creates a new IFC4 cooled beam entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
namespace ZenviNor
{
	internal sealed class CooledBeamFactory : IEntityProvider2
	{
		public IIfcEntity GetEntity()
		{
			return new IfcCooledBeam4();
		}
	}
}
