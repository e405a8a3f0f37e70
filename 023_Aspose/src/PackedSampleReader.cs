/*
 * Expands packed sub-byte samples into per-sample output bytes through a table indexed by source
 * byte value. Setup derives the mask and the per-byte and per-unit counts from N and B. The
 * subclass supplies the table from the palette, which is built lazily.
 */
using System;

internal abstract class PackedSampleReader : PixelConverter4 {
    protected int bytesPerUnit;
    protected int unitsPerRow;
    protected int unitsPerByte;
    protected int valueMask;
    private byte[][] lookup;
    protected abstract byte[][] BuildLookup(int[] palette);
    protected PackedSampleReader() {
    }
    protected override void Setup() {
        if (this.T == null) {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596720182));
        }
        // With N = 2 this gives 4 levels, mask 3 and 4 units per byte.
        int levels = (int)Math.Pow(2d, this.N);
        valueMask = levels - 1;
        unitsPerByte = 8 / this.N;
        unitsPerRow = this.B / this.N;
        bytesPerUnit = this.B / 8;
    }
    protected override void Unpack(byte[] source, int sourceOffset, int startBit, int count, int rows, byte[] target, int targetOffset, int targetStride) {
        // The table is built on the first Unpack and reused afterwards. Each entry holds the
        // expanded bytes for every sample packed in that source byte value.
        if (lookup == null) {
            int[] palette = PixelConverter4.d(this.T, this.N).R0iFd();
            lookup = BuildLookup(palette);
        }
        for (int row = 0; row < rows; row++) {
            int endBit = startBit + count * this.N;
            // For example, N = 4, startBit 4 and count 3 give endBit 16 and two bytes.
            // lookupOffset skips one unit of the first byte, which contributes 1 unit, and the
            // second byte contributes 2.
            int byteCount = (endBit - 1) / 8 - startBit / 8 + 1;
            int bit = startBit;
            int lookupOffset = startBit % 8 / this.N * bytesPerUnit;
            int written = 0;
            for (int i = 0; i < byteCount; i++) {
                // Source rows are this.u bytes apart, and every row restarts at the same startBit.
                byte[] entry = lookup[source[i + this.u * row + sourceOffset]];
                int units = (Math.Min((bit + 8) / 8 * 8, endBit) - bit) / this.N;
                int length = units * bytesPerUnit;
                Buffer.BlockCopy(entry, lookupOffset, target, targetOffset + written, length);
                bit += units * this.N;
                lookupOffset = 0;
                written += length;
            }
            targetOffset += targetStride;
        }
    }
}
