/// <summary>
/// Converts rows of 4-byte pixels laid out as B, G, R and a skipped byte into 3-byte output pixels.
/// Each output byte adds three _lookupTable entries picked by R, G and B at fixed offsets, and
/// shifting right by 16 drops the fixed-point fraction. Source rows step by _bmpStride and output
/// rows by stride.
/// </summary>
internal sealed class LookupColorConverter : LookupConverterBase
{
    public LookupColorConverter()
    {
    }

    protected override void CopyFromBitmapFull(byte[] blockBuffer, int bmpStartOffset, int count, int width, int height, byte[] convArray, int convStartIndex, int stride)
    {
        for (int h = 0; h < height; h++)
        {
            int bmpIndex = bmpStartOffset + _bmpStride * h;
            int convIndex = h * stride + convStartIndex;
            for (int w = 0; w < width; w++)
            {
                var B = blockBuffer[bmpIndex++];
                var G = blockBuffer[bmpIndex++];
                var R = blockBuffer[bmpIndex++];

                bmpIndex ++;
                convArray[convIndex++] = (byte)((_lookupTable[R] + _lookupTable[G + 256] + _lookupTable[B + 512]) >> 16);
                convArray[convIndex++] = (byte)((_lookupTable[R + 768] + _lookupTable[G + 1024] + _lookupTable[B + 1280]) >> 16);
                convArray[convIndex++] = (byte)((_lookupTable[R + 1280] + _lookupTable[G + 1536] + _lookupTable[B + 1792]) >> 16);
            }
        }
    }
}
