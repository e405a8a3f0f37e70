/// <summary>
/// Passes length twice to its base; one row takes width bytes, and the whole takes Buffer2.d(width
/// * d()) times height.
/// </summary>
internal sealed class ScaledLengthProvider : InterleavedBlockEncoder
{
    public ScaledLengthProvider(TiffDirectory directory, int length, int count) : base(directory, length, length, false)
    {
    }

    public override long ComputeBytes(int width, int height)
    {
        return Buffer2.d(width * this.d()) * height;
    }

    public override long ComputeRowBytes(int width)
    {
        return width;
    }
}
