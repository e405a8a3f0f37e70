/// <summary>
/// Run-length encodes the whole byte array with RleEncoder2, sized from the rectangle's width and
/// height, into a new DataBlock2 and returns that block's buffer.
/// </summary>
internal static class RasterBufferFactory
{
    public static byte[] CreateRasterBytes(byte[] data, ZenviNor.Rectangle rectangle)
    {
        int size = RleEncoder2.Multiply(rectangle.Width, rectangle.Height);
        DataBlock2 block = new DataBlock2();
        DataReader reader = new DataReader();
        var encoder = new RleEncoder2(size, rectangle.Width, rectangle.Height, rectangle.Height, block, reader, false);
        encoder.Encode(data, 0, data.Length);
        var result = block.GetBuffer();
        return result;
    }
}
