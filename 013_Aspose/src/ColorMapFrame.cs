/// <summary>
/// Writes the photometric and colour-map tags for a palette image from the input to the output,
/// then appends the resulting output tag entries to this renderer's own tag collection.
/// </summary>
internal sealed class ColorMapFrame : ImageRenderer {
  public ColorMapFrame(RasterImageBase image, ImageSource source, BlockRegion region) : base(image, source, region) {
  }
  public override void AddPhotometricEntry() {
    ImageSource input = this.GetInput();
    Photometric mode = Photometric.Palette;
    // Palette is the default; a Photometric tag on the input overrides it.
    if (input.HasTag(TagId2.Photometric))
    {
        mode = input.GetPhotometric();
    }
    ImageSource output = this.GetOutput();
    output.SetPhotometric(mode);

    Glyph[] entries = Enumerables.Filter<Glyph>(output.GetTagEntries(), entry => entry.GetTagId() == TagId2.Photometric);

    ((ITagCollection)(this)).GetTags().Add(entries[0]);
  }
  public override void AddColorMapEntry() {
    ImageSource input = this.GetInput();
    ImageSource output = this.GetOutput();
    ushort[] bits = input.GetBitsPerSample();

    // An 8-bit first sample selects the 8-bit palette, and missing depths or any other depth take
    // the low-bit palette. The colour map read from the output is used unless the input carries
    // its own.
    output.SetPalette(bits != null && bits[0] == 8 ? ColorTransforms.Palette8Bit() : ColorTransforms.PaletteLowBit());

    ushort[] colorMap = output.GetColorMap();

    if(input.HasTag(TagId2.ColorMap))
    {
        colorMap = input.GetColorMap();
    }

    output.SetColorMap(colorMap);

    Glyph[] entries = Enumerables.Filter<Glyph>(output.GetTagEntries(), entry => entry.GetTagId() == TagId2.ColorMap);

    ((ITagCollection)(this)).GetTags().Add(entries[0]);
  }
}
