/*
 * IFC geometric entity that can return its closed shell item.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IGeometryEntity2 : IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    ClosedShellItem GetShell();
}
