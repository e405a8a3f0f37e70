/*
 * An IFC entity that exposes a select value and its placement as linked items.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcPlacementHolder : IIfcEntity, IDrawingEntity {

	IIfcSelect GetSelect();

	ILinkedItems GetPlacement();
}
