/*
 * Entity factories behind IEntityProvider2: each class's GetEntity builds and returns a new IFC
 * entity of one fixed type, so a caller holding a provider gets a fresh object on every call
 * rather than a shared one. The classes cover IFC4 entities such as colour, surfaces, quantities,
 * documents and roofs, two IFC2X3 entities and three IFC4X3 entities.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ColourRgb4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcColourRgb4();
	}
}
internal sealed class ToroidalSurface4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcToroidalSurface4();
	}
}
internal sealed class StructuralSurfaceConnection4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralSurfaceConnection4();
	}
}
internal sealed class QuantityArea4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcQuantityArea4();
	}
}
internal sealed class RelAssociatesDocument4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRelAssociatesDocument4();
	}
}
internal sealed class DocumentReference4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcDocumentReference4();
	}
}
internal sealed class Roof4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRoof4();
	}
}
internal sealed class CooledBeamType4Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcCooledBeamType4();
	}
}
/// <summary>
/// Names ending in 2X3 resolve through the IFC2X3 using directive; because this compiles, the
/// entity names differ between schemas, so importing both namespaces causes no ambiguity.
/// </summary>
internal sealed class FlowTreatmentDevice2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcFlowTreatmentDevice2X3();
	}
}
internal sealed class StructuralSurfaceConnection2X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcStructuralSurfaceConnection2X3();
	}
}
/// <summary>
/// IFC4X3 entities are written with their full namespace because only the IFC2X3 and IFC4 entity
/// namespaces are imported here.
/// </summary>
internal sealed class ProtectiveDeviceType4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcProtectiveDeviceType4X3();
	}
}
internal sealed class RelServicesBuildings4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelServicesBuildings4X3();
	}
}
internal sealed class CrewResourceType4X3Factory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCrewResourceType4X3();
	}
}
