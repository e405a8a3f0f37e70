/// <summary>
/// Expands 16-bit little-endian pixels into three-byte red, green, blue pixels. ProcessForward
/// reads the 5-5-5 layout, with red in bits 10–14. ProcessReverse reads 5-6-5, with red in bits
/// 11–15 and six bits of green. Both scale each channel to 0–255 and round.
/// </summary>
internal sealed class Rgb16ToRgb24Converter : ChunkTransformer
{
    protected override void ProcessForward(byte[] inputArray, int srcIndex, int srcStride, int width, int height, byte[] dst,
        int dstIndex, int dstStride)
    {
        for (int i = 0; i < height; i++)
        {
            int ind = srcIndex + sourceRowStride * i;
            int offsetTemp = i * dstStride + dstIndex;
            int temp;
            for (int j = 0; j < width; j++)
            {
                int indJ = ind + j * 2;
                // The low byte comes first, so the bytes 0x1F, 0x7C form the value 0x7C1F.
                temp = inputArray[indJ] | (inputArray[indJ + 1] << 8);

                // 8.2258… is 255/31, which stretches a 5-bit value over 0–255. For example, 31
                // gives 255.5 and is cast to 255, and 16 gives 132.11 and is cast to 132.
                byte r = (byte)((((temp & 0x7c00) >> 10) * 8.225806451612904) + 0.5);
                byte g = (byte)((((temp & 0x3e0) >> 5) * 8.225806451612904) + 0.5);
                byte b = (byte)(((temp & 0x1f) * 8.225806451612904) + 0.5);

                dst[offsetTemp++] = r; //Red
                dst[offsetTemp++] = g; //Green
                dst[offsetTemp++] = b; //Blue
            }
        }
    }

    protected override void ProcessReverse(byte[] inputArray, int srcIndex, int srcStride, int width, int height, byte[] dst,
        int dstIndex, int dstStride)
    {
        for (int i = 0; i < height; i++)
        {
            int ind = srcIndex + sourceRowStride * i;
            int offsetTemp = i * dstStride + dstIndex;
            int temp;
            for (int j = 0; j < width; j++)
            {
                int indJ = ind + j * 2;
                temp = inputArray[indJ] | (inputArray[indJ + 1] << 8);

                // The 0xF800 mask takes the top five bits, so red here comes from bits 11–15.
                byte r = (byte)((((temp & 0xf800) >> 11) * 8.225806451612904) + 0.5);
                // Green has six bits in this layout, so it is scaled by 255/63. For example, 63
                // gives 255.5 and is cast to 255.
                byte g = (byte)((((temp & 0x7e0) >> 5) * 4.0476190476190474) + 0.5);
                byte b = (byte)(((temp & 0x1f) * 8.225806451612904) + 0.5);

                dst[offsetTemp++] = r; //Red
                dst[offsetTemp++] = g; //Green
                dst[offsetTemp++] = b; //Blue
            }
        }
    }
}
