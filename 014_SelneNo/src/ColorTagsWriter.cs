/*
 * Copies photometric and color-map settings from the source TIFF options to the destination
 * options, adding each resulting tag to the data-type list.
 */
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class ColorTagsWriter : TiffBitsPerSampleHandler
{
  public override void OnBeginTile()
  {
    var source = GetTiffOptions();
    // Palette is the fallback when the source has no photometric tag.
    var photometric = TiffPhotometrics.Palette;
    if (source.IsTagPresent(TiffTags.Photometric))
      photometric = source.Photometric;

    var dest = GetOptions();
    dest.Photometric = photometric;
    var tag = dest.GetTagByType(TiffTags.Photometric);
    GetDataTypes().Add(tag);
  }

  public override void OnValidate()
  {
    var source = GetTiffOptions();
    var dest = GetOptions();
    // Only a first BitsPerSample of 8 selects the 8-bit palette; any other value, or a null array,
    // selects the 4-bit one.
    dest.Palette = source.BitsPerSample?[0] == 8
      ? SelneNo.ColorPaletteHelper.Create8Bit()
      : SelneNo.ColorPaletteHelper.Create4Bit();
    dest.ColorMap = source.ColorMap ?? dest.ColorMap;
    var tag = dest.GetTagByType(TiffTags.ColorMap);
    GetDataTypes().Add(tag);
  }
}
