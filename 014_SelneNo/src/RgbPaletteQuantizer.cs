/*
 * Maps rows of three-byte pixels, read as R, G, B, to palette indices packed several to a byte.
 * Each pixel becomes an opaque int, since -16777216 sets the top byte to 0xFF, and the
 * synchronizer gives its nearest index. Indices above GetMask() become ConversionMode. The
 * packedByte field takes the indices from the high bits down until the shift goes negative or the
 * row ends.
 */
using System;

internal sealed partial class RgbPaletteQuantizer : BlockTransformBase
{
    protected override void TransformBlock(byte[] data, int offset, int width, int count, int height, byte[] dest, int destIndex, int rowStride, int shiftValue)
    {
        int cntr;
        for (int i = 0; i < height; i++)
        {
            int start = offset + TargetStride * i;
            int destOffset = i * rowStride + destIndex;

            int shift = shiftValue;
            cntr = start;
            for (int j = 0; j < width; j++)
            {
                byte R = data[cntr++];
                byte G = data[cntr++];
                byte B = data[cntr++];
                Int32 pixel = -16777216 | R << 16 | G << 8 | B;
                int index = GetSynchronizer().GetNearestColorIndex(pixel);
                if (index > GetMask())
                {
                    index = ConversionMode;
                }

                byte ind = (byte)(index << shift);
                packedByte |= ind;
                shift -= SourceBitsPerPixel;
                if (shift < 0 || j + 1 == width)
                {
                    shift = GetShift();
                    dest[destOffset++] = packedByte;

                    // Clear byte
                    packedByte = 0;
                }
            }
        }
    }
}
