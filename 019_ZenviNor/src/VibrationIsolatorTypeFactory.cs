/*
 * Returns a new IfcVibrationIsolatorType2X3 entity from every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class VibrationIsolatorTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcVibrationIsolatorType2X3();
	}
}
