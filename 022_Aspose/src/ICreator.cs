/// <summary>
/// Creates a point transformer from a layer set.
/// </summary>
internal interface ICreator {
    IPointTransformer Create(LayerSet layers);
}
