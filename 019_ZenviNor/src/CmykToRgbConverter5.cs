/*
 * Converts three-byte pixels, read in y, u, v order, into three output bytes each, using only
 * integer lookups into the base class's yuvTable.
 */
using System;

internal sealed class CmykToRgbConverter5 : YuvTableBase {
    // Convert YUV to RGB using lookup tables
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destOffset, int destStride) {
        for (int row = 0; row < height; row++) {
            // Source rows advance by the base class's TargetStride and destination rows by
            // destStride, so the two buffers can have different row padding.
            int readPtr = sourceOffset + TargetStride * row;
            int writePtr = row * destStride + destOffset;
            for (int index = 0; index < width; index++) {
                byte y = source[readPtr++];
                byte u = source[readPtr++];
                byte v = source[readPtr++];
                // Each output byte adds one table entry per input byte, each from its own
                // 256-entry section picked by offset, then keeps the bits above the low 16; the
                // largest index, y + 1792, needs at least 2048 entries.
                destination[writePtr++] = (byte)((yuvTable[v] + yuvTable[u + 256] + yuvTable[y + 512]) >> 16);
                destination[writePtr++] = (byte)((yuvTable[v + 768] + yuvTable[u + 1024] + yuvTable[y + 1280]) >> 16);
                destination[writePtr++] = (byte)((yuvTable[v + 1280] + yuvTable[u + 1536] + yuvTable[y + 1792]) >> 16);
            }
        }
    }
}
