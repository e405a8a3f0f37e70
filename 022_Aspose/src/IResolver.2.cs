/// <summary>
/// Resolves a byte source into an image source.
/// </summary>
internal interface IResolver {
    ImageSource Resolve(ByteSourceBase source);
}
