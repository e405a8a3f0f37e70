/*
 * Reads a region of a TIFF raster either as ARGB32 pixels or as raw data. Each method picks a
 * decoder by layout: tiled first, then contiguous-planar strips, then separate planes.
 * TileProcessor then drives the decoder over the rectangle, with the load options as progress
 * source. Subclasses supply header processing and per-block decoding.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract class TiffRasterLoader2 : TiffImageBase
{
  public abstract void ProcessHeader(TiffStripDecoder decoder);
  public abstract ResultInfo DecodeBlock(byte[] buffer, int index);

  public int GetSamplesPerPixel()
  {
    return Options.SamplesPerPixel;
  }

  public override void ReadPartialArgb32(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.Rectangle rect, SelneNo.IPartialArgb32PixelLoader loader)
  {
    var planarConfig = Options.PlanarConfiguration;
    // This is null when there is no Frame, and is passed on as is.
    var transforms = Frame?.GetBufferPool();
    TiffDecoderBase<TiffRasterLoader2> reader2;
    if (IsTiled)
      reader2 = new TiffRegionDecoder(this, reader, loader, rect, transforms);
    else if (planarConfig == SelneNo.FileFormats.Tiff.Enums.TiffPlanarConfigs.Contiguous)
      reader2 = new TiffPartialPixelLoader(this, reader, loader, rect, transforms);
    else
      reader2 = new ImageRowLoader(this, reader, loader, rect, transforms);
    // The decoder is disposed once TileProcessor finishes or throws.
    using (reader2)
      TileProcessor.Process(rect, (IRegionInvalidator)reader2, (IProgressSource2)GetLoadOptions());
  }

  public override void ReadPartialRawData(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader, SelneNo.Rectangle rect, SelneNo.RawDataSettings dataSettings, SelneNo.IPartialRawDataLoader loader)
  {
    TiffDecoderBase<TiffRasterLoader2> reader2;
    if (IsTiled)
      reader2 = new TiffRawDataLoader(this, reader, dataSettings, loader);
    else if (Options.PlanarConfiguration == SelneNo.FileFormats.Tiff.Enums.TiffPlanarConfigs.Contiguous)
      reader2 = new ContiguousRawLoader(this, reader, dataSettings, loader, rect);
    else
      reader2 = new TiffStripLoader(this, reader, dataSettings, loader, rect);
    // The same layout order as ReadPartialArgb32 applies, and the decoder is disposed in the same
    // way.
    using (reader2)
      TileProcessor.Process(rect, (IRegionInvalidator)reader2, (IProgressSource2)GetLoadOptions());
  }
}
