/// <summary>
/// Fills any requested rectangle with one fixed ARGB value. FillRegion builds a Height * Width
/// array of that colour and hands it to the writer in one call. A zero-area rectangle yields an
/// empty array.
/// </summary>
internal sealed class SolidColorFill : IPixelSource
{
   private readonly IArgbPixelWriter writer;
   private readonly int color;

    internal SolidColorFill(IArgbPixelWriter writer, int color)
        {
            this.writer = writer;
            this.color = color;
        }

    public void FillRegion(SelneNo.Rectangle area)
    {
            int length = area.Height * area.Width;
            int[] argb32Pixels = new int[length];
            for (int index = 0; index < length; ++index)
                argb32Pixels[index] = this.color;
            this.writer.SaveArgb32Pixels(area, argb32Pixels);
        }
}
