/*
 * A palette image built from a PSD header and chunk list. For each region it records the start and
 * end corners, lays out the pixels, and then inverts the first three packed colour bytes of every
 * pixel in place, keeping the fourth.
 */
using ZenviNor;

#nullable disable
[StringValue]
internal sealed partial class InvertingRegionProcessor : PaletteImage
{
  internal InvertingRegionProcessor(PsdHeader header, ChunkDescriptor[] chunks)
    : base(header, (IColorPalette) null, chunks)
  {
    this.elsv(chunks);
    // The last EmptyChunk found is kept; if there is none, the object is disposed before the
    // FormatException is thrown.
    this.ValidateChunks(chunks);
  }

  internal override Pair5<int[], Rectangle> ProcessRegion(Rectangle region, int[] pixels, Point start, Point end)
  {
    this.elto(end.X);
    this.eltk(start.X);
    this.elti(start.Y);
    this.eltm(end.Y);
    this.Layout(new Rectangle(0, 0, region.Width, region.Height), pixels);
    this.InvertColors(pixels);
    return new Pair5<int[], Rectangle>(pixels, region);
  }

  internal void InvertColors(int[] pixels)
  {
    for (int index = 0; index < pixels.Length; ++index)
    {
      ColorConverter2.UnpackArgb(pixels[index], out byte first, out byte second, out byte third, out byte fourth);
      // Bitwise NOT maps v to 255 minus v, so 0x20 becomes 0xDF.
      byte invertedFirst = (byte) ~first;
      byte invertedSecond = (byte) ~second;
      byte invertedThird = (byte) ~third;
      pixels[index] = ColorConverter2.PackArgb(invertedFirst, invertedSecond, invertedThird, fourth);
    }
  }

  private void ValidateChunks(ChunkDescriptor[] chunks)
  {
    foreach (ChunkDescriptor chunk in chunks)
    {
      if (chunk is EmptyChunk)
        this.dzyh = (EmptyChunk) chunk;
    }
    if (this.dzyh == null)
    {
      this.Dispose();
      throw new FormatException(ResourceStrings2.GetString(-923672509));
    }
  }
}
