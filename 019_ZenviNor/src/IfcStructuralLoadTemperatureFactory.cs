/*
 * Returns a new IFC4 structural temperature load entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcStructuralLoadTemperatureFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new IfcStructuralLoadTemperature4();
	}
}
