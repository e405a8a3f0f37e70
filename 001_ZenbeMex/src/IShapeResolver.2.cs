/// <summary>
/// Maps a TextFormat to a FontBase through its single Resolve method.
/// </summary>
internal interface IShapeResolver {
    FontBase Resolve(TextFormat format);
}
