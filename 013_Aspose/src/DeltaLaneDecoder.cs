/*
 * Decodes 64-bit elements stored as four 16-bit deltas, one per lane, and adds each delta to a
 * running lane total kept modulo 65536. The lane totals live in fields, so they carry over from
 * one WriteRow or WriteBytes call to the next. BeginRun sets them back to zero, so the first
 * element after it holds absolute lane values. WriteRow packs the updated lanes into an Int64
 * array, while WriteBytes only advances the lanes and stores nothing.
 */
using System;

internal sealed class DeltaLaneDecoder : PixelDecoderBase
{
    private readonly int elementOffset;
    private readonly bool littleEndian;

    private int lane0;
    private int lane1;
    private int lane2;
    private int lane3;

    public DeltaLaneDecoder(int pixelFormatSize, int width, int height, BlockRegion region, ByteOrder byteOrder)
        : base(pixelFormatSize, width, height, region)
    {
        // Bytes between consecutive elements in the source buffer; for example, a 64-bit format
        // gives 8. Each element's four deltas are always read from the first 8 bytes at
        // srcPosition.
        elementOffset = pixelFormatSize / 8;
        littleEndian = byteOrder == ByteOrder.LittleEndian;
    }

    protected override void WriteRow(object data, ref int arrayPosition, byte[] buffer, int srcPosition, int dstPosition, int numberOfElements)
    {
        var int64Array = (Int64[])data;
        // The lanes are copied into locals for the loop and written back at the end, so the next
        // call continues from the last element decoded here.
        var lane0 = this.lane0;
        var lane1 = this.lane1;
        var lane2 = this.lane2;
        var lane3 = this.lane3;
        var isLittleEndian = littleEndian;

        for (var i = 0; i < numberOfElements; i++)
        {
            int delta0, delta1, delta2, delta3;
            if (isLittleEndian)
            {
                // In little-endian order the low byte comes first; for example, bytes 0x34, 0x12
                // give a delta of 0x1234.
                delta0 = buffer[srcPosition + 1] << 8 | buffer[srcPosition];
                delta1 = buffer[srcPosition + 3] << 8 | buffer[srcPosition + 2];
                delta2 = buffer[srcPosition + 5] << 8 | buffer[srcPosition + 4];
                delta3 = buffer[srcPosition + 7] << 8 | buffer[srcPosition + 6];
            }
            else
            {
                delta0 = buffer[srcPosition] << 8 | buffer[srcPosition + 1];
                delta1 = buffer[srcPosition + 2] << 8 | buffer[srcPosition + 3];
                delta2 = buffer[srcPosition + 4] << 8 | buffer[srcPosition + 5];
                delta3 = buffer[srcPosition + 6] << 8 | buffer[srcPosition + 7];
            }

            // Masking wraps each lane at 16 bits; for example, a lane of 0xFFFF plus a delta of 2
            // becomes 1.
            lane0 = (lane0 + delta0) & 0xffff;
            lane1 = (lane1 + delta1) & 0xffff;
            lane2 = (lane2 + delta2) & 0xffff;
            lane3 = (lane3 + delta3) & 0xffff;

            // From high bits to low, the packed order is lane3, lane0, lane1, lane2; for example,
            // lanes 1, 2, 3, 4 give 0x0004000100020003.
            int64Array[arrayPosition++] = ((long)lane3 << 48) | ((long)lane0 << 32) | ((long)lane1 << 16) | (long)lane2;
            srcPosition += elementOffset;
        }

        this.lane0 = lane0;
        this.lane1 = lane1;
        this.lane2 = lane2;
        this.lane3 = lane3;
    }

    /// <summary>
    /// Resetting here means the next element's deltas are taken as absolute values.
    /// </summary>
    protected override void BeginRun()
    {
        lane0 = 0;
        lane1 = 0;
        lane2 = 0;
        lane3 = 0;
    }

    /// <summary>
    /// Decodes exactly as WriteRow does but writes nothing, so the lanes stay correct for a later
    /// WriteRow in the same run.
    /// </summary>
    protected override void WriteBytes(byte[] buffer, int srcPosition, int dstPosition, int numberOfElements)
    {
        var lane0 = this.lane0;
        var lane1 = this.lane1;
        var lane2 = this.lane2;
        var lane3 = this.lane3;
        var isLittleEndian = littleEndian;

        for (var i = 0; i < numberOfElements; i++)
        {
            int delta0, delta1, delta2, delta3;
            if (isLittleEndian)
            {
                delta0 = buffer[srcPosition + 1] << 8 | buffer[srcPosition];
                delta1 = buffer[srcPosition + 3] << 8 | buffer[srcPosition + 2];
                delta2 = buffer[srcPosition + 5] << 8 | buffer[srcPosition + 4];
                delta3 = buffer[srcPosition + 7] << 8 | buffer[srcPosition + 6];
            }
            else
            {
                delta0 = buffer[srcPosition] << 8 | buffer[srcPosition + 1];
                delta1 = buffer[srcPosition + 2] << 8 | buffer[srcPosition + 3];
                delta2 = buffer[srcPosition + 4] << 8 | buffer[srcPosition + 5];
                delta3 = buffer[srcPosition + 6] << 8 | buffer[srcPosition + 7];
            }

            lane0 = (lane0 + delta0) & 0xffff;
            lane1 = (lane1 + delta1) & 0xffff;
            lane2 = (lane2 + delta2) & 0xffff;
            lane3 = (lane3 + delta3) & 0xffff;

            srcPosition += elementOffset;
        }

        this.lane0 = lane0;
        this.lane1 = lane1;
        this.lane2 = lane2;
        this.lane3 = lane3;
    }
}
