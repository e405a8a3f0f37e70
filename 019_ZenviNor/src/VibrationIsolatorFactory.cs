using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class VibrationIsolatorFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		// Returns a new empty entity on every call.
		return new IfcVibrationIsolator4X3();
	}
}
