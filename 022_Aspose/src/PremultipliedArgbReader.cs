using Aspose.PSD;

/// <summary>
/// Converts premultiplied color samples into packed straight ARGB ints. For each of width pixels,
/// it reads three color bytes and then alpha at offset 3. It divides each color by alpha/255 with
/// rounding, clamps the result to 255, and writes A&lt;&lt;24|R&lt;&lt;16|G&lt;&lt;8|B into the
/// output at rowIndex, advancing rowIndex. The source position advances by rawDepth/8 bytes per
/// pixel.
/// </summary>
internal class PremultipliedArgbReader : PackedBitReader
{
    
    protected readonly int rowStride;
    
    public PremultipliedArgbReader(int rawDepth, int width, int height, Rectangle inputRectangle)
        : 
            base(rawDepth, width, height, inputRectangle)
    {
        // The per-pixel byte step; for example, 32-bit raw depth gives 4.
        rowStride = (rawDepth / 8);
    }
    
    protected override void EmitRun(object input1, ref int rowIndex, System.Collections.Generic.IList<byte> input2, int start, int zeroIndex, int width)
    {
        int j;
        byte alfa;
        double alfaMultiplier;
        int idxRed;
        int idxGreen;
        int idxBlue;
        int[] input = (int[])input1;
        for (j = 0; j < width; j++)
        {
            alfa = input2[start + 3];
            // Zero alpha carries no recoverable color and would divide by zero, so the pixel is
            // written as 0.
            if (alfa == 0)
            {
                int[] result9asj = input;
                int result9as6;
                rowIndex = (result9as6 = rowIndex) + 1;
                result9asj[result9as6] = 0;
            }
            else
            {
                // For example, alpha 128 and sample 64 give 64·255/128 = 127.5, which rounds to
                // 128.
                alfaMultiplier = (255.0 / alfa);
                idxRed = ((int)((input2[start] * alfaMultiplier) 
                            + 0.5));
                idxGreen = ((int)((input2[start + 1] * alfaMultiplier) + 0.5));
                idxBlue = ((int)((input2[start + 2] * alfaMultiplier) + 0.5));
                // A color sample larger than its alpha would scale past 255, so it is capped.
                if (idxRed > 255)
                {
                    idxRed = 255;
                }
                if (idxGreen > 255)
                {
                    idxGreen = 255;
                }
                if (idxBlue > 255)
                {
                    idxBlue = 255;
                }
                // Alpha of 128 or more sets the sign bit, so the packed int is negative, but its
                // bit pattern is unchanged.
                int aLayer = alfa << 24;
                int rLayer = idxRed << 16;
                int gLayer = idxGreen << 8;
                int bLayer = idxBlue;
                int value = (((aLayer | rLayer) | gLayer) | bLayer);
                int[] result9asj1 = input;
                int result9as61;
                rowIndex = (result9as61 = rowIndex) + 1;
                result9asj1[result9as61] = value;
            }
            start += rowStride;
        }
    }
}
