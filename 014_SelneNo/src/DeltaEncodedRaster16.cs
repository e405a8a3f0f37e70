/*
 * Holds a 16-bit-per-sample raster whose rows are stored as horizontal deltas: each value after
 * the first is the difference from its left neighbour, in ushort arithmetic. Reads go through a
 * predictor adapter over a deflate row codec and then add the deltas back. Writes subtract them in
 * the caller's buffer and pass it to the same inner buffer. Buffers are taken as Height rows of
 * Width two-byte values in machine byte order, and empty ones are ignored.
 */
using System;
using SelneNo;

internal sealed class DeltaEncodedRaster16 : PixelBuffer2
{
    private readonly PixelBuffer2 innerBuffer;

    public DeltaEncodedRaster16(byte[] data, Size size)
        : base(size, 16)
    {
        var codec = new DeflateRowCodec(data, size, 16);
        this.innerBuffer = new PredictorAdapter(codec);
    }

    protected override bool IsDataReference()
    {
        return true;
    }

    public override byte[] GetData()
    {
        return this.innerBuffer.GetData();
    }

    internal override void ReadPixels(byte[] buffer)
    {
        if (buffer.Length == 0)
        {
            return;
        }

        this.innerBuffer.ReadPixels(buffer);
        this.DecodeDeltas(buffer);
    }

    internal override void ApplyData(byte[] buffer)
    {
        if (buffer.Length == 0)
        {
            return;
        }

        // The caller's buffer is rewritten in place, so after this call it holds deltas rather
        // than pixels.
        this.EncodeDeltas(buffer);
        this.innerBuffer.ApplyData(buffer);
    }

    private void EncodeDeltas(byte[] buffer)
    {
        int offset = 0;
        for (int row = 0; row < this.GetSize().Height; ++row)
        {
            var size = this.GetSize();
            int rowStart = offset;
            offset = rowStart + size.Width * 2;
            ushort[] values = new ushort[this.GetSize().Width];
            for (int x = 0; x < this.GetSize().Width; x++)
            {
                values[x] = BitConverter.ToUInt16(buffer, rowStart + x * 2);
            }

            // Going right to left lets each subtraction use a neighbour that still holds its
            // original value, so a row 100, 103, 110 becomes 100, 3, 7.
            for (int x = this.GetSize().Width - 1; x > 0; x--)
            {
                values[x] -= values[x - 1];
                Buffer.BlockCopy(BitConverter.GetBytes(values[x]), 0, buffer, rowStart + x * 2, 2);
            }
        }
    }

    private void DecodeDeltas(byte[] buffer)
    {
        int offset = 0;
        for (int row = 0; row < this.GetSize().Height; ++row)
        {
            var size = this.GetSize();
            int rowStart = offset;
            offset = rowStart + size.Width * 2;
            ushort[] values = new ushort[this.GetSize().Width];
            values[0] = BitConverter.ToUInt16(buffer, rowStart);
            // Going left to right, each neighbour has already been restored, so 100, 3, 7 becomes
            // 100, 103, 110 again.
            for (int x = 1; x < this.GetSize().Width; x++)
            {
                values[x] = BitConverter.ToUInt16(buffer, rowStart + x * 2);
                values[x] += values[x - 1];
                Buffer.BlockCopy(BitConverter.GetBytes(values[x]), 0, buffer, rowStart + x * 2, 2);
            }
        }
    }
}
