/// <summary>
/// Packs 3-byte R, G, B pixels into palette indices of SourceBitsPerPixel bits, highest bits first.
/// Each colour becomes an ARGB value with alpha 0xFF, and bitReader picks the nearest index.
/// Indices above deig are replaced by Threshold, then ORed into bpvj at bit offset bitsChunk.
/// </summary>
internal sealed class PaletteIndexPacker : IndexedRowConverter2
{
    protected override void ConvertRowIndexed(byte[] source, int sourceIdx, int left, int rectWidth, int rectHeight, byte[] destination, int destinationIdx, int destinationStride, int startBitShift)
    {
        int src, dest, r, g, b;
        int bitsChunk;
        int bits;
        for (int y = 0; y < rectHeight; y++)
        {
            src = sourceIdx + this.DestStride * y;

            int destinationRowIdx = y * destinationStride + destinationIdx;

            dest = destinationRowIdx;
            bitsChunk = startBitShift;
            for (int x = 0; x < rectWidth; x++)
            {
                // get color
                r = source[src++];
                g = source[src++];
                b = source[src++];

                int color = unchecked((int)0xFF00_0000) | (r << 16) | (g << 8) | b;
                bits = this.bitReader.GetNearestColorIndex(color);
                if (bits > this.deig)
                {
                    bits = this.Threshold;
                }

                bits <<= bitsChunk;
                this.bpvj = (byte)(this.bpvj | bits);
                bitsChunk -= this.SourceBitsPerPixel;
                // Flushes when the byte is full or the row ends, so each row ends on a byte
                // boundary. With 4 bits and startBitShift 4, the shifts run 4, then 0, then the
                // byte is flushed and bitsChunk is reset to deii.
                if ((bitsChunk < 0) || (x + 1 == rectWidth))
                {
                    bitsChunk = this.deii;
                    destination[dest++] = this.bpvj;
                    this.bpvj = 0;
                }
            }
        }
    }
}
