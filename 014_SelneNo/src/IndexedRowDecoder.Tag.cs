/// <summary>
/// Two PackedPixelReader subclasses turn source bytes into opaque ARGB ints in an int[]
/// destination. CopyPixels writes pixels, OnPixelRun advances the color state over pixels without
/// writing them, and OnNewRow resets that state, so state carries from call to call within a row.
/// IndexedRowDecoder leaves this state to a ColorTransform, which reads each color and advances
/// sourceIndex. DeltaRowDecoder keeps the last red, green and blue itself and adds each pixel's
/// bytes to them.
/// </summary>
internal sealed class IndexedRowDecoder : PackedPixelReader
{
    private readonly ColorTransform colorTransform;
    public IndexedRowDecoder(int bitsPerPixel, int width, int height, SelneNo.Rectangle bounds, ColorTransform transform) : base(bitsPerPixel, width, height, bounds)
    {
        colorTransform = transform;
    }
    protected override void CopyPixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int position, int count)
    {
        int[] pixels = (int[])destination;
        for (int i = 0; i < count; i++)
        {
            byte[] rgb = colorTransform.ReadColor(source, ref sourceIndex);
            int red = rgb[0] << 16;
            int green = rgb[1] << 8;
            int blue = rgb[2];
            // Alpha is forced to 0xFF and the bytes are packed as red, green, blue; e.g. 0x12,
            // 0x34, 0x56 gives 0xFF123456.
            int argb = unchecked((int)(0xff000000)) | red | green | blue;
            pixels[destinationIndex++] = argb;
        }
    }
    protected override void OnNewRow()
    {
        colorTransform.ResetRow();
    }
    protected override void OnPixelRun(byte[] source, int sourceIndex, int position, int count)
    {
        colorTransform.SkipPixels(source, sourceIndex, position, count);
    }
}

internal sealed class DeltaRowDecoder : PackedPixelReader
{
    private readonly int bytesPerPixel;
    private byte lastRed;
    private byte lastGreen;
    private byte lastBlue;
    public DeltaRowDecoder(int bitsPerPixel, int width, int height, SelneNo.Rectangle bounds) : base(bitsPerPixel, width, height, bounds)
    {
        // Integer division: 24 bits gives a step of 3 and 32 bits a step of 4, in which case each
        // pixel's fourth byte is skipped.
        bytesPerPixel = bitsPerPixel / 8;
    }
    protected override void CopyPixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int position, int count)
    {
        int red;
        int green;
        int blue;
        int[] pixels = (int[])destination;
        red = lastRed;
        green = lastGreen;
        blue = lastBlue;
        int step = bytesPerPixel;
        for (int i = 0; i < count; i++)
        {
            // Each byte is a delta added to the previous value and wrapped to a byte; e.g. a last
            // red of 250 plus 10 gives 4.
            red = (byte)(source[sourceIndex] + red);
            green = (byte)(source[sourceIndex + 1] + green);
            blue = (byte)(source[sourceIndex + 2] + blue);
            int redShifted = red << 16;
            int greenShifted = green << 8;
            int blueValue = blue;
            int argb = unchecked((int)(0xff000000)) | redShifted | greenShifted | blueValue;
            pixels[destinationIndex++] = argb;
            sourceIndex += step;
        }

        lastRed = (byte)red;
        lastGreen = (byte)green;
        lastBlue = (byte)blue;
    }
    protected override void OnPixelRun(byte[] source, int sourceIndex, int position, int count)
    {
        // Accumulates deltas over pixels that are not stored, so later pixels in the row still
        // build on the right values.
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        for (int i = 0; i < count; i++)
        {
            red = (byte)(source[sourceIndex] + red);
            green = (byte)(source[sourceIndex + 1] + green);
            blue = (byte)(source[sourceIndex + 2] + blue);
            sourceIndex += bytesPerPixel;
        }

        lastRed = (byte)red;
        lastGreen = (byte)green;
        lastBlue = (byte)blue;
    }
    protected override void OnNewRow()
    {
        // Each row starts from zero, so the first pixel's bytes are taken as its absolute color.
        lastRed = 0;
        lastGreen = 0;
        lastBlue = 0;
    }
}
