/*
 * Creates a new IfcElectricApplianceType4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class ElectricApplianceTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcElectricApplianceType4X3();
	}
}
