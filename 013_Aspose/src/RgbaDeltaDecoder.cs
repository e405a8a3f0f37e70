/// <summary>
/// Decodes pixels of four 16-bit channels stored as horizontal differences. Each sample is added to
/// its channel's running value modulo 65536; for example, 0xFFFF plus 2 gives 1. WriteRow scales
/// each sum to 8 bits by dividing by 257 with rounding, so 65535 gives 255. It packs the fourth
/// channel into the top byte and the first three below it. WriteBytes advances the sums without
/// output. The sums persist across calls until BeginRun zeros them, so calls within a run must come
/// in order. Each pixel reads 8 bytes and advances bitsPerPixel / 8.
/// </summary>
internal sealed class RgbaDeltaDecoder : PixelDecoderBase
{
    private readonly int _stride; // Input buffer stride
    private readonly bool _isLittleEndian; // true if data are in little endian order
    private int _last0;// Current composite right value - 1 channel
    private int _last1;// Current composite right value - 2 channel
    private int _last2;// Current composite right value - 3 channel
    private int _last3;// Current composite right value - 4 channel

    public RgbaDeltaDecoder(int bitsPerPixel, int width, int height, BlockRegion region, ByteOrder byteOrder) : base(bitsPerPixel, width, height, region)
    {
        this._stride = bitsPerPixel / 8;
        this._isLittleEndian = (byteOrder == ByteOrder.LittleEndian);
    }

    protected override void WriteRow(object ptr, ref int destination, byte[] data, int offset, int length, int count)
    {
        int[] buf = (int[])ptr;

        // Decode four channels
        int last0 = this._last0;
        int last1 = this._last1;
        int last2 = this._last2;
        int last3 = this._last3;
					
        bool isLittleEndian = this._isLittleEndian;
        float t2 = 1.0f / 257.0f; // Scalefactor when producing 8-bit data

        for (int i = 0; i < count; i++)
        {
            int r0, r1, r2, r3;

            if (isLittleEndian)
            {
                r0 = (data[offset + 1] << 8) | data[offset];
                r1 = (data[offset + 3] << 8) | data[offset + 2];
                r2 = (data[offset + 5] << 8) | data[offset + 4];
                r3 = (data[offset + 7] << 8) | data[offset + 6];
            }
            else
            {
                r0 = (data[offset] << 8) | data[offset + 1];
                r1 = (data[offset + 2] << 8) | data[offset + 3];
                r2 = (data[offset + 4] << 8) | data[offset + 5];
                r3 = (data[offset + 6] << 8) | data[offset + 7];
            }
            last0 = (last0 + r0) & 0xffff;
            last1 = (last1 + r1) & 0xffff;
            last2 = (last2 + r2) & 0xffff;
            last3 = (last3 + r3) & 0xffff;

            int r0_ = (int)(last0 * t2 + 0.5f);
            int r1_ = (int)(last1 * t2 + 0.5f);
            int r2_ = (int)(last2 * t2 + 0.5f);
            int r3_ = (int)(last3 * t2 + 0.5f);
            // Collapse to 8 bits/channel
            if (r0_ > 0xff)
            {
                r0_ = 0xff;
            }

            if (r1_ > 0xff)
            {
                r1_ = 0xff;
            }

            if (r2_ > 0xff)
            {
                r2_ = 0xff;
            }

            if (r3_ > 0xff)
            {
                r3_ = 0xff;
            }

            int rgb = (r3_ << 24) | (r0_ << 16) | (r1_ << 8) | r2_;
            buf[destination++] = rgb;

            offset += this._stride;
        } // i

        // Save the right pixel values
        this._last0 = last0;
        this._last1 = last1;
        this._last2 = last2;
        this._last3 = last3;
    }

    protected override void WriteBytes(byte[] data, int offset, int length, int count)
    {
        // Decode four channels

        int last0 = this._last0;
        int last1 = this._last1;
        int last2 = this._last2;
        int last3 = this._last3;

        bool isLittleEndian = this._isLittleEndian;

        for (int i = 0; i < count; i++)
        {
            int r0, r1, r2, r3;
            if (isLittleEndian)
            {
                r0 = (data[offset + 1] << 8) | data[offset];
                r1 = (data[offset + 3] << 8) | data[offset + 2];
                r2 = (data[offset + 5] << 8) | data[offset + 4];
                r3 = (data[offset + 7] << 8) | data[offset + 6];
            }
            else
            {
                r0 = (data[offset] << 8) | data[offset + 1];
                r1 = (data[offset + 2] << 8) | data[offset + 3];
                r2 = (data[offset + 4] << 8) | data[offset + 5];
                r3 = (data[offset + 6] << 8) | data[offset + 7];
            }
            last0 = (last0 + r0) & 0xffff;
            last1 = (last1 + r1) & 0xffff;
            last2 = (last2 + r2) & 0xffff;
            last3 = (last3 + r3) & 0xffff;

            offset += this._stride;
        } // i

        // Save the right pixel values

        this._last0 = last0;
        this._last1 = last1;
        this._last2 = last2;
        this._last3 = last3;
    }

    protected override void BeginRun()
    {
        _last3 = 0;
        _last0 = 0;
        _last1 = 0;
        _last2 = 0;
    }
}
