/// <summary>
/// IFC topological entity that exposes its IValueSeries entries as an IfcCollection.
/// </summary>
internal interface IPolyLoopPoints : GeometryData3, ITopologicalItem, IIfcCollectionOwner, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    ZenviNor.FileFormats.Ifc.IfcCollection<IValueSeries> GetEntities();
}
