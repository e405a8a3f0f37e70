/*
 * Placed, named IFC entity exposing a unified unit type property.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcUnitEntity : IPlacedProduct, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
{
	ZenviNor.ImageOptions.UnitType UnitTypeUnified { get; }
}
