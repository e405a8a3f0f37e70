/*
 * Decodes three-component samples into opaque packed ARGB pixels for ColorTransformBase. EmitRun
 * takes one component triple at a time from the IBufferProcessor, which advances posX through ref.
 * It combines lookup-table entries into fixed-point red, green and blue sums. BeginRow calls End
 * on the processor, and EmitRowBytes passes raw row bytes to it, so the decoding state between
 * rows lives in the processor.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal sealed class PixelRowDecoder : ColorTransformBase
{
    private readonly IBufferProcessor _loader;

    public PixelRowDecoder(int width, int height, int bitsPerPixel, Rectangle rectangle, TiffOptionsSnapshot colorPaletteHelper, IBufferProcessor loader)
        : base(width, height, bitsPerPixel, rectangle, colorPaletteHelper)
    {
        this._loader = loader;
    }

    protected override void EmitRun(object colorTable, ref int offsetIndex, IList<byte> inputData, int posX, int posZ, int sizeX)
    {
        int[] result = ((int[])colorTable);
        int[] conversionTable = this.LookupTable;
        for (int i = 0; i < sizeX; i++)
        {
            // Only the first three bytes of the returned array are read, and posX is moved on by
            // the processor rather than here.
            byte[] _cmyk = this._loader.Process(inputData, ref posX);

            byte _c = _cmyk[0];
            byte _m = _cmyk[1];
            byte _y = _cmyk[2];

            // LookupTable holds 256-entry segments: red uses segments 0 and 3, green uses 1, 4 and
            // 5, and blue uses 2 and 6. Each sum carries 16 fractional bits, which the shift right
            // removes.
            int r = (conversionTable[_c] + conversionTable[_y + 3 * 256]) >> 16;
            int g = (conversionTable[_c + 1 * 256] + conversionTable[_m + 4 * 256] + conversionTable[_y
                   + 5 * 256]) >> 16;
            int b = (conversionTable[_c + 2 * 256] + conversionTable[_m + 6 * 256]) >> 16;

            // The table entries can be negative or add up past 255, so each channel is clamped to
            // 0..255 before packing. Without the clamp, a value would spill into the neighbouring
            // channel's bits.
            if (r < 0)
                r = 0;
            else if (r > 255)
                r = 255;

            if (g < 0)
                g = 0;
            else if (g > 255)
                g = 255;

            if (b < 0)
                b = 0;
            else if (b > 255)
                b = 255;

            r <<= 16;
            g <<= 8;

            // Sets alpha to 0xff so every pixel is fully opaque. unchecked lets the uint constant
            // be reinterpreted as a negative int.
            int col = unchecked((int)0xff000000) | r | g | b;
            result[offsetIndex++] = col;
        }
    }

    protected override void BeginRow()
    {
        this._loader.End();
    }

    protected override void EmitRowBytes(IList<byte> inputData, int startSrcIndex, int startWriteIndex, int count)
    {
        this._loader.Process(inputData, startSrcIndex, startWriteIndex, count);
    }
}
