/*
 * Factories that return a new IFC object on every call. Four implement IEntityProvider2.GetEntity
 * for IFC4X3, IFC2X3 and IFC4 entities, and one implements IIfcTypeProvider.GetIfcType to build an
 * IFC4X3 measure type, written with its full namespace because only the entity namespaces are
 * imported.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class OffsetCurve2D4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcOffsetCurve2D4X3();
	}
}
internal sealed class DynamicViscosityMeasure4X3Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDynamicViscosityMeasure4X3();
	}
}
internal sealed class ReinforcementDefinitionProperties2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcReinforcementDefinitionProperties2X3();
	}
}
internal sealed class EvaporatorType2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcEvaporatorType2X3();
	}
}
internal sealed class Filter4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcFilter4();
	}
}
