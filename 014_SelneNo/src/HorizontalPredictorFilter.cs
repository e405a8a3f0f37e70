/// <summary>
/// Presents 8-bit pixel data through a deflate row codec wrapped in a PredictorAdapter, adding a
/// horizontal difference step on top. Reading calls the inner buffer first and then undoes
/// differencing in place. Writing differences in place first and then hands the bytes down, so the
/// two paths mirror each other.
/// </summary>
internal sealed class HorizontalPredictorFilter : PixelBuffer2
{
    readonly PixelBuffer2 inner;
    public HorizontalPredictorFilter(
    byte[] data,
    SelneNo.Size size) : base(size, 8)
    {
        DeflateRowCodec codec = new DeflateRowCodec(data, size, (short)8);
        this.inner = new PredictorAdapter(codec);
    }
    protected override bool IsDataReference()
    {
        return true;
    }
    public override byte[] GetData()
    {
        return this.inner.GetData();
    }
    internal override void ReadPixels(
    byte[] pixels)
    {
        // An empty array skips the inner call entirely.
        if (pixels.Length == 0)
        {
            return;
        }
        this.inner.ReadPixels(pixels);
        this.UndoDifferencing(pixels);
    }
    internal override void ApplyData(
    byte[] pixels)
    {
        if (pixels.Length == 0)
        {
            return;
        }
        // pixels is changed in place before the inner buffer sees it, so afterwards the caller's
        // array holds differences.
        this.ApplyDifferencing(pixels);
        this.inner.ApplyData(pixels);
    }
    void ApplyDifferencing(
    byte[] pixels)
    {
        int rowEnd = 0;
        // Rows are Width bytes long and packed back to back, so pixels must hold at least Width ×
        // Height bytes.
        for (int row = 0; row < this.GetSize().Height; row++)
        {
            int rowStart = rowEnd;
            rowEnd = rowStart + this.GetSize().Width;
            byte[] line = new byte[this.GetSize().Width];
            for (int i = 0; i < this.GetSize().Width; i++)
            {
                line[i] = pixels[rowStart + i];
            }
            // Going right to left keeps each left neighbour unchanged until it has been used, and
            // byte arithmetic wraps mod 256; the row 10, 15, 12 becomes 10, 5, 253.
            for (int i = this.GetSize().Width - 1; i > 0; i--)
            {
                line[i] -= line[i - 1];
                pixels[rowStart + i] = line[i];
            }
        }
    }
    void UndoDifferencing(
    byte[] pixels)
    {
        int rowEnd = 0;
        for (int row = 0; row < this.GetSize().Height; row++)
        {
            int rowStart = rowEnd;
            rowEnd = rowStart + this.GetSize().Width;
            byte[] line = new byte[this.GetSize().Width];
            line[0] = pixels[rowStart];
            // Each byte adds the already restored byte to its left, wrapping mod 256, so 10, 5,
            // 253 becomes 10, 15, 12 again; the first byte of each row stays as it is.
            for (int i = 1; i < this.GetSize().Width; i++)
            {
                line[i] = pixels[rowStart + i];
                line[i] += line[i - 1];
                pixels[rowStart + i] = line[i];
            }
        }
    }
}
