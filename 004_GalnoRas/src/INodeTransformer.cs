/// <summary>
/// Transforms an ImageWrapper3 given an int, returning an ImageWrapper3.
/// </summary>
internal interface INodeTransformer
{
    ImageWrapper3 Transform(int p0, ImageWrapper3 p1);
}
