/// <summary>
/// Adds horizontal byte differencing around a ByteSwappingSampleBuffer over deflate raster data at
/// 8 bits per sample. Decode differences each row before the inner buffer runs; Encode lets the
/// inner buffer run first, then sums each row back.
/// </summary>
internal sealed class PredictiveCodec : RasterBuffer2
{
    private readonly RasterBuffer2 inner;

    public PredictiveCodec(byte[] data, SelneNo.Size size) : base(size, 8)
    {
        DeflateRasterData deflateData = new DeflateRasterData(data, size, 8);
        this.inner = new ByteSwappingSampleBuffer(deflateData);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override bool UsesHorizontalPredictor()
    {
        return true;
    }

    public override byte[] GetPixelData()
    {
        return this.inner.GetPixelData();
    }

    internal override void Encode(byte[] data)
    {
        if (data.Length == 0)
        {
            return;
        }

        this.inner.Encode(data);
        this.ReversePredictor(data);
    }

    internal override void Decode(byte[] data)
    {
        if (data.Length == 0)
        {
            return;
        }

        this.ApplyPredictor(data);
        this.inner.Decode(data);
    }

    private void ApplyPredictor(byte[] data)
    {
        int offset = 0;

        // Rows are taken as Width bytes each, one byte per pixel, laid end to end.
        for (int row = 0; row < this.GetSize().Height; row++)
        {
            int width = this.GetSize().Width;
            int nextOffset = offset + width;
            byte[] line = new byte[width];

            for (int i = 0; i < width; i++)
            {
                line[i] = data[offset + i];
            }

            // Right to left keeps line[i - 1] unmodified when subtracted; byte arithmetic wraps,
            // so 10, 12, 15 becomes 10, 2, 3, and 9 then 5 gives 252.
            for (int i = width - 1; i > 0; i--)
            {
                line[i] -= line[i - 1];
                data[offset + i] = line[i];
            }

            offset = nextOffset;
        }
    }

    private void ReversePredictor(byte[] data)
    {
        int offset = 0;

        for (int row = 0; row < this.GetSize().Height; row++)
        {
            int width = this.GetSize().Width;
            int nextOffset = offset + width;
            byte[] line = new byte[width];
            line[0] = data[offset];

            // Running sum with wrap-around undoes ApplyPredictor: 10, 2, 3 becomes 10, 12, 15;
            // each row's first byte is left as it is.
            for (int i = 1; i < width; i++)
            {
                line[i] = data[offset + i];
                line[i] += line[i - 1];
                data[offset + i] = line[i];
            }

            offset = nextOffset;
        }
    }
}
