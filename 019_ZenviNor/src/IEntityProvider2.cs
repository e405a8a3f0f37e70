/*
 * Factories that each build and return a new IFC object on every call, with one schema edition per
 * class. The IEntityProvider2 classes return entities from the IFC2X3, IFC4 and IFC4X3 namespaces,
 * and the IIfcTypeProvider classes return IFC4 measure types.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;


/// <summary>
/// The first three factories build IFC2X3 classes, so swapping one for its 4X3 counterpart changes
/// which schema's entity callers receive.
/// </summary>
internal sealed class FacetedBrepWithVoidsFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcFacetedBrepWithVoids2X3();
	}
}
internal sealed class RelConnectsElementsFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelConnectsElements2X3();
	}
}
internal sealed class UShapeProfileDefFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcUShapeProfileDef2X3();
	}
}
/// <summary>
/// This and the next four factories build IFC4X3 entities.
/// </summary>
internal sealed class IndexedPolygonalFaceWithVoidsFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcIndexedPolygonalFaceWithVoids4X3();
	}
}
internal sealed class ProjectFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcProject4X3();
	}
}
internal sealed class DuctSilencerFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcDuctSilencer4X3();
	}
}
internal sealed class DoorTypeFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcDoorType4X3();
	}
}
internal sealed class LightSourceSpotFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcLightSourceSpot4X3();
	}
}
/// <summary>
/// Builds the IFC4 class, unlike the 4X3 factories just above it.
/// </summary>
internal sealed class RelAggregatesFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelAggregates4();
	}
}
/// <summary>
/// Type providers implement IIfcTypeProvider and return IIfcType; this and the three below each
/// construct an IFC4 measure.
/// </summary>
internal sealed class PositiveLengthMeasureFactory3 : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcPositiveLengthMeasure4();
	}
}
internal sealed class ThermodynamicTemperatureMeasureFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcThermodynamicTemperatureMeasure4();
	}
}
internal sealed class ThermalAdmittanceMeasureFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcThermalAdmittanceMeasure4();
	}
}
internal sealed class LengthMeasureFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcLengthMeasure4();
	}
}
