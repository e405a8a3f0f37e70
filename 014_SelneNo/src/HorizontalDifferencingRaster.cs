/*
 * Wraps a 16-bit deflate raster in a byte-swapping buffer and adds horizontal-predictor handling
 * on top. Encode lets the inner chain fill the buffer, then turns per-row differences back into
 * sample values. Decode does the reverse: it differences first, then passes the buffer to the
 * inner chain. Samples are two bytes each, read and written with BitConverter in machine byte
 * order.
 */
using System;
using SelneNo;

internal sealed class HorizontalDifferencingRaster : RasterBuffer2 {
    private readonly RasterBuffer2 inner;

    public HorizontalDifferencingRaster(byte[] data, SelneNo.Size size) : base(size, 16) {
        var compressed = new DeflateRasterData(data, size, 16);
        inner = new ByteSwappingSampleBuffer(compressed);
    }

    protected override bool UsesHorizontalPredictor() { return true; }

    public override byte[] GetPixelData() {
        return inner.GetPixelData();
    }

    internal override void Encode(byte[] buffer) {
        if (buffer.Length == 0) 
            return;
        inner.Encode(buffer);
        UndoDifferencing(buffer);
    }

    internal override void Decode(byte[] buffer) {
        if (buffer.Length == 0) 
            return;
        ApplyDifferencing(buffer);
        inner.Decode(buffer);
    }

    private void ApplyDifferencing(byte[] buffer) {
        var rowStart = 0;
        for (var row = 0; row < GetSize().Height; ++row) {
            var size = GetSize();
            var nextRow = rowStart + size.Width * 2;
            var samples = new ushort[size.Width];
            for (var i = 0; i < GetSize().Width; i++) 
                samples[i] = BitConverter.ToUInt16(buffer, rowStart + i * 2);
            // Runs right to left so each subtraction uses the original left neighbour; for
            // example, the row 10, 12, 15 becomes 10, 2, 3.
            for (var i = GetSize().Width - 1; i > 0; i--) {
                samples[i] -= samples[i - 1];
                Buffer.BlockCopy(BitConverter.GetBytes(samples[i]), 0, buffer, rowStart + i * 2, 2);
            }

            rowStart = nextRow;
        }
    }

    private void UndoDifferencing(byte[] buffer) {
        var rowStart = 0;
        for (var row = 0; row < GetSize().Height; ++row) {
            var size = GetSize();
            var nextRow = rowStart + size.Width * 2;
            var samples = new ushort[size.Width];
            samples[0] = BitConverter.ToUInt16(buffer, rowStart);
            // A left-to-right running sum restores 10, 2, 3 to 10, 12, 15. Because ushort
            // arithmetic wraps, differencing and summing stay exact inverses.
            for (var i = 1; i < GetSize().Width; i++) {
                samples[i] = BitConverter.ToUInt16(buffer, rowStart + i * 2);
                samples[i] += samples[i - 1];
                Buffer.BlockCopy(BitConverter.GetBytes(samples[i]), 0, buffer, rowStart + i * 2, 2);
            }

            rowStart = nextRow;
        }
    }
}
