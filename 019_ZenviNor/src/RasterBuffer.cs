/// <summary>
/// Image block that keeps a row stride alongside the width, height and data it hands to its base.
/// </summary>
internal sealed class RasterBuffer : ImageBlock3
{
    private int rowStride;

    public RasterBuffer(int stride, int width, int height, byte[] data) : base(width, height, data)
    {
        rowStride =
            stride;
    }
    internal int GetRowStride()
    {
        var self = this;
        return
            self
                .rowStride;
    }
}
