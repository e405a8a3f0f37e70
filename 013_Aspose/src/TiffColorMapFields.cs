/// <summary>
/// Overrides two tag writers. Each reads the source directory from mbu(), sets the value on
/// Directory() and adds the first matching entry to jtiFd(). Photometric defaults to Palette when
/// the source lacks it. For the color map, SetPalette runs first: it uses Bo.c() when the first
/// bits-per-sample value of the source is 8 and Bo.v() otherwise. A source ColorMap tag then
/// replaces the map read back.
/// </summary>
internal sealed class TiffColorMapFields : SampleDepthReader {
    public TiffColorMapFields(TiffReadContext m, TiffDirectory d, TiffFieldSet o) : base(m, d, o) { }

    public override void WritePhotometric() {
        TiffDirectory ifd                   = this.mbu();
        PhotometricInterpretation photometricInterpretation = PhotometricInterpretation.Palette;
        if (ifd.ContainsTag(TiffTag.Photometric))
            photometricInterpretation = ifd.GetPhotometric();

        TiffDirectory locDir = this.Directory();
        locDir.SetPhotometric(photometricInterpretation);

        TiffEntry[] definedRecords = gV.v<TiffEntry>(locDir.GetEntries(), entry => entry.leh() == TiffTag.Photometric);
        this.jtiFd().Add(definedRecords[0]);
    }

    public override void WriteColorMap() {
        TiffDirectory ifd = this.mbu();

        TiffDirectory colormapGen = this.Directory();

        var bitsPerChannel = ifd.GetBitsPerSample();
        colormapGen.SetPalette((bitsPerChannel != null && bitsPerChannel[0] == 8) ? Bo.c() : Bo.v());

        ushort[] colors = colormapGen.GetColorMap();
        if (ifd.ContainsTag(TiffTag.ColorMap))
            colors = ifd.GetColorMap();

        colormapGen.SetColorMap(colors);

        TiffEntry[] definedRecords = gV.v<TiffEntry>(colormapGen.GetEntries(), entry => entry.leh() == TiffTag.ColorMap);
        this.jtiFd().Add(definedRecords[0]);
    }
}
