/*
 * Factories producing a new IFC4X3 object on each call: entities for procedure types and
 * distribution control elements, and the arc index type value.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class ProcedureTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcProcedureType4X3();
	}
}
internal sealed class DistributionControlElementFactory3 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcDistributionControlElement4X3();
	}
}
internal sealed class ArcIndexTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcArcIndex4X3();
	}
}
