using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PumpTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		// Returns a new, unshared entity on every call.
		return new IfcPumpType4();
	}
}
