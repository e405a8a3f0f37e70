/*
 * Provides a new IFC4X3 electric generator type entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ElectricGeneratorTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcElectricGeneratorType4X3();
	}
}
