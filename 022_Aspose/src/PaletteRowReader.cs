/*
 * Maps palette-indexed pixel runs to ARGB ints and hands the byte handling to an IBufferProcessor,
 * which is reset at the start of each row.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal sealed class PaletteRowReader : PackedBitReader
{

    public PaletteRowReader(int width, int height, int bitDepth, int[] palette, Rectangle rectangle, IBufferProcessor processor) : base(width, height, bitDepth, rectangle)
    {
        this.palette = palette;
        this.processor = processor;
    }

    protected override void EmitRun(object target, ref int targetIndex, IList<byte> data, int offset, int row, int count)
    {
        int[] array = (int[])target;
        for (int i = 0; i < count; i++)
        {
            // The processor advances offset itself; the first byte it returns is the palette
            // index, and the colour is stored at targetIndex, which then moves on.
            byte[] array2 = this.processor.Process(data, ref offset);
            array[targetIndex++] = this.palette[(int)array2[0]];
        }
    }

    protected override void BeginRow()
    {
        this.processor.Reset();
    }

    protected override void EmitRowBytes(IList<byte> data, int offset, int count, int step)
    {
        this.processor.Process(data, offset, count, step);
    }

    private readonly int[] palette;

    private readonly IBufferProcessor processor;
}
