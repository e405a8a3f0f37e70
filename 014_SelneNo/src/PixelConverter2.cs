/// <summary>
/// Converts between an int pixel array and a byte array in blocks. ConvertRgb uses
/// ColorBlockEncoder.EncodeBlock as the per-block operation, and ConvertPacked uses
/// TileDecoder.DecodeDxt1Block. Each entry point first rejects a null array, then builds its
/// delegate on first use and keeps it in the nested ConverterCache so later calls reuse it.
/// ProcessPixels turns the bounds' width and height into block counts through BlockIndexing. It
/// wraps the byte array in a single ByteCursor and calls the operation for every block, row by row
/// with columns inner. Because that one cursor goes to every call, any position it tracks carries
/// over from block to block in this order.
/// </summary>
internal static class PixelConverter2
{
    public static void ConvertRgb(int[] data, byte[] rgbByteArray, SelneNo.Rectangle bounds)
    {
        if (data == null)
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312541019));
        if (rgbByteArray == null)
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312541038));

        PixelOperation operation = ConverterCache.RgbConverter;
        if (operation == null)
        {
            operation = new PixelOperation(ColorBlockEncoder.EncodeBlock);
            ConverterCache.RgbConverter = operation;
        }

        ProcessPixels(data, rgbByteArray, bounds, operation);
    }

    public static void ConvertPacked(int[] data, byte[] rgbByteArray, SelneNo.Rectangle bounds)
    {
        if (data == null)
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312541029));

        if (rgbByteArray == null)
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312541048));

        PixelOperation operation = ConverterCache.GrayConverter;
        if (operation == null)
        {
            operation = new PixelOperation(TileDecoder.DecodeDxt1Block);
            ConverterCache.GrayConverter = operation;
        }

        ProcessPixels(data, rgbByteArray, bounds, operation);
    }

    private static void ProcessPixels(int[] data, byte[] rgbByteArray, SelneNo.Rectangle bounds, PixelOperation cccTransform)
    {
        int width = BlockIndexing.GetBlockCount(bounds.Width);
        int height = BlockIndexing.GetBlockCount(bounds.Height);
        var rgbValues = new ByteCursor(rgbByteArray);

        for (int j = 0; j < height; j++)
        {
            for (int i = 0; i < width; i++)
            {
                cccTransform(rgbValues, i, j, bounds, data);
            }
        }
    }

    private static class ConverterCache
    {
        public static PixelOperation RgbConverter;

        public static PixelOperation GrayConverter;
    }

    private delegate void PixelOperation(ByteCursor p0, int p1, int p2, SelneNo.Rectangle p3, int[] p4);
}
