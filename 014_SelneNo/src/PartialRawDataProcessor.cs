/*
 * A partial pixel loader that reports six channels and delegates pixel processing and row
 * conversion to a new Rgb24PaletteLoader over the same raw loader on each call. PackRow takes a
 * pooled buffer of three two-byte values per pixel and fills it through ConvertRow.
 */
using System.Runtime.CompilerServices;
using SelneNo;

internal sealed class PartialRawDataProcessor : PartialPixelLoader4
{
    public PartialRawDataProcessor(IPartialRawDataLoader loader) : base(loader)
    {
    }
    [SpecialName]
    public override int GetChannelCount()
    {
        return 6;
    }
    public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        // A fresh palette loader is created per call. No loader state carries over between calls.
        new Rgb24PaletteLoader(this.rawLoader).Process(rectangle, pixels, start, end);
    }
    public override void ConvertRow(int[] pixels, int sourceIndex, byte[] destination, int destinationIndex, int count)
    {
        new Rgb24PaletteLoader(this.rawLoader).ConvertRow(pixels, sourceIndex, destination, destinationIndex, count);
    }
    protected override byte[] PackRow(long[] pixels)
    {
        int count = pixels.Length;
        // Each pixel needs 3 × 2 bytes, so 10 pixels request a 60-byte buffer.
        byte[] buffer = this.bufferPool.aego(count * 3 * 2);
        this.ConvertRow(pixels, 0, buffer, 0, count);
        return buffer;
    }
}
