/*
 * Factories that create a fresh IFC4 entity per call for construction equipment resource types,
 * sanitary terminals and curve styles, behind the common entity provider interface.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ConstructionEquipmentResourceFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcConstructionEquipmentResourceType4();
	}
}
internal sealed class SanitaryTerminalFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSanitaryTerminal4();
	}
}
internal sealed class CurveStyleFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCurveStyle4();
	}
}
