/*
 * Maps rows of four-byte pixels to palette indices packed several to a byte. Each pixel becomes
 * one int and the synchronizer picks its nearest index. Indices above GetMask() become
 * ConversionMode. The packedByte field collects the indices from the high bits down.
 */
using System;

internal sealed partial class Argb32PaletteQuantizer2 : BlockTransformBase
{
    protected override void TransformBlock(byte[] data, int offset, int width, int count, int height, byte[] dest, int destIndex, int rowStride, int shiftValue)
    {
        int cntr;
        for (int i = 0; i < height; i++)
        {
            int start = offset + TargetStride * i;
            // Cast current byte position to dest array and get current dest byte offset
            int destOffset = i * rowStride + destIndex;
            int shift = shiftValue;
            for (int j = 0; j < width; j++)
            {
                cntr = j * cpoo + start;

                byte R = data[cntr++];
                byte G = data[cntr++];
                byte B = data[cntr++];
                byte A = data[cntr];

                Int32 pixel = A << 24 | B << 16 | G << 8 | R;
                int index = GetSynchronizer().GetNearestColorIndex(pixel);
                if (index > GetMask())
                {
                    index = ConversionMode;
                }

                byte ind = (byte)(index << shift);
                packedByte |= ind;
                shift -= SourceBitsPerPixel;
                // Flushing at row end stops a partly filled byte from running into the next row.
                // For example, with 4 bits per index and shiftValue 4, pixel 0 fills bits 4-7 and
                // pixel 1 fills bits 0-3; the shift then drops to -4 and forces the write.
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
