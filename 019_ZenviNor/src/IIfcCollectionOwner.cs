/// <summary>
/// IFC entity that returns an IfcCollection of related IIfcCollectionHolder4 items.
/// </summary>
interface IIfcCollectionOwner : ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    ZenviNor.FileFormats.Ifc.IfcCollection<IIfcCollectionHolder4> GetRelated();
}
