/// <summary>
/// Combines title, name and hint contracts with load check, shape and item lists, footer, header
/// visitor, and two Save overloads: to a stream or into a container.
/// </summary>
internal interface IEntityDocument:ITitled2,INamed2,IHintHolder,ITitledItem{bool IsLoaded();IShapeList GetShapes();IItemList GetItems();DimensionEntity GetFooter();void SetHeader(IMultiVisitor visitor);void Save(IVisitor3 visitor,System.IO.Stream stream);void Save(IElementContainer container);}
