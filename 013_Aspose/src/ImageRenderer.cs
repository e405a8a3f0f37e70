/*
 * Reads the bits-per-sample values from one ImageSource and passes them to v on a second
 * ImageSource. It then adds that second source's BitsPerSample entry to the collection from itiFd.
 */
using Aspose.Drawing.Imaging.Internal.ExStructures;

internal class ImageRenderer : TextRenderer2
{
  public ImageRenderer(RasterImageBase image, ImageSource source, BlockRegion region)
    : base(image, source, region)
  {
  }

  public override void Process()
  {
    ImageSource imageFileDirectory1 = this.mbt();
    // A single 8 is used when the first source reports no BitsPerSample tag.
    ushort[] bitsPerSample = new ushort[1]{ (ushort) 8 };
    if (imageFileDirectory1.d(TagId2.BitsPerSample))
      bitsPerSample = imageFileDirectory1.mld();
    ImageSource imageFileDirectory2 = this.d();
    imageFileDirectory2.v(bitsPerSample);
    // Filters the second source's entries for BitsPerSample and adds the first match.
    Glyph[] matches = Enumerables.v<Glyph>(imageFileDirectory2.mkw(), (ItemPredicate<Glyph>) (glyph => glyph.jyx() == TagId2.BitsPerSample));
    this.itiFd().Add(matches[0]);
  }
}
