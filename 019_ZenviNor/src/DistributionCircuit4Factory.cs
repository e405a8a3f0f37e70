/*
 * Supplies a new IfcDistributionCircuit4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class DistributionCircuit4Factory : IEntityProvider2
	{
		public IIfcEntity GetEntity()
		{
			return new IfcDistributionCircuit4();
		}
	}
